namespace FrogExtractorLibrary.Gateways
{
    /// <summary>
    /// Base for gateways that need the controller they belong to.
    /// </summary>
    public abstract class Gateway
    {
        protected Controller controller;

        protected Gateway(Controller controller)
        {
            this.controller = controller;
        }
    }
}
