namespace PELDEBEX.ServerCluster.Personal.Backup
{
    class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            System.ServiceProcess.ServiceBase[] ServicesToRun;
            ServicesToRun = new System.ServiceProcess.ServiceBase[] 
			{ 
				new Personal.Backup.BackupServer() 
			};
            // Blocks for the life of the process, handing control to the service control manager;
            // a Windows service cannot be started from the console this way.
            System.ServiceProcess.ServiceBase.Run(ServicesToRun);
        }
    }
}
