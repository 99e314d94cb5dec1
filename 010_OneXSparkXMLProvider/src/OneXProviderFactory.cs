using Framework;

namespace OneXSparkXMLProvider
{
    public class OneXProviderFactory : IProviderFactory
    {
        private IBootstrapper myBootstrapper;
        private OneXProcessManager myOneXProcessManager;

        /// <summary>
        /// Constructor - takes a bootstrapper which provides access to the Core system managers, and the
        /// process manager that looks after the one-X engine process
        /// </summary>
        public OneXProviderFactory(IBootstrapper myBootstrapper, OneXProcessManager oneXProcessManager)
        {
            this.myBootstrapper = myBootstrapper;
            this.myOneXProcessManager = oneXProcessManager;
        }

        /// <summary>
        /// Initialise this provider factory: the process manager learns the session it runs in
        /// </summary>
        public void Initialize()
        {
            myOneXProcessManager.Initialize();
        }

        /// <summary>
        /// Create an instance of the one-X provider
        /// </summary>
        /// <returns>An instance of the OneXProvider</returns>
        public IProvider CreateProvider()
        {
            return new OneXProvider(myBootstrapper, myOneXProcessManager);
        }

        /// <summary>
        /// Return the provider type for this provider: the one-X engine starts in computer mode
        /// </summary>
        /// <returns>This provider type</returns>
        public ProviderType GetProviderType()
        {
            return ProviderType.GetProviderType("cm323");
        }
    }
}
