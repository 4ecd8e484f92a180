/*
 * Supplies fixed text: GenerateElement returns Value unchanged, or null if it was never set.
 */
namespace VelmeRia.Classes
{
    public class UsernameGeneratorTextValueElement : IUsernameGeneratorElement
    {
        public string Value
        {
            get;
            set;
        }

        public string GenerateElement()
        {
            return Value;
        }
    }
}
