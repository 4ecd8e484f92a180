/*
 * Holds one parsed command-line switch: a name fixed at construction and an optional parameter
 * that can be set later, as Arguments.Parse does when a plain value follows a switch.
 */
namespace FrogExtractorLibrary.CommandLine
{
    public class Argument
    {
        #region Fields (2) 

        /// <summary>
        /// Read-only after construction and used by Arguments as its dictionary key.
        /// </summary>
        private string name;
        /// <summary>
        /// Stays null until a value is given through the constructor or the setter.
        /// </summary>
        private string parameter;

        #endregion Fields 

        #region Constructors (2) 

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name</param>
        public Argument(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name</param>
        /// <param name="parameter">Parameter</param>
        public Argument(string name, string parameter)
            : this(name)
        {
            this.parameter = parameter;
        }

        #endregion Constructors 

        #region Properties (2) 

        /// <summary>
        /// Return name
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Getter/Setter parameter
        /// </summary>
        public string Parameter
        {
            set { parameter = value; }
            get { return parameter; }
        }

        #endregion Properties 
    }
}
