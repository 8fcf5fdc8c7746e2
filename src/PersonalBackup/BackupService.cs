/*
 * Runs as a Windows service that, on start, reads the port from the app settings, registers an
 * encrypted TCP server channel on that port and an encrypted client channel, then loads the Spring
 * application context. The logger is built in the static constructor, so it exists before OnStart
 * logs anything.
 */
using System;
using System.Configuration;
using System.ServiceProcess;
using System.Reflection;
using log4net;
using log4net.Config;
using Spring.Context.Support;
using PELDEBEX.ServerCluster.Channel.Encrypted;

namespace PersonalBackup
{
    class BackupService : ServiceBase
    {
        private static readonly log4net.ILog Log;

        private System.ComponentModel.IContainer components;
        
        public BackupService()
        {
            components = null;
            InitializeComponent();
        }
        
        protected override void OnStart(string[] args)
        {
            Log.Info("PELDEBEX Personal Backup Service Starting ...");
            Log.Info("project version [v3.30.5616.1]");
            // Points relative paths at the executable's folder instead of the service's default
            // working directory.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

            try
            {
                int port;
                // A missing setting gives null, which converts to 0; non-numeric text throws and
                // is logged below.
                port = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["ServerPort"]);

                EncryptedServerChannel.RegisterEncryptedTcpChannel("PELDEBEX.ServerCluster.Host", port);
                EncryptedClientChannel.RegisterEncryptedTcpChannel("PELDEBEX.ServerCluster.Client", 60000, 600000);
                ContextRegistry.GetContext();

                Log.Info("PELDEBEX Server Starting ...");
                Log.Info("Running On Port " + port + " ...");
            }
            catch (Exception e)
            {
                Log.Error("error running server .", e);
                // Rethrowing makes the service fail to start rather than run without channels.
                throw;
            }
        }

        protected override void OnStop()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ServiceName = "PELDEBEXPersonalBackupService";
        }
        
        static BackupService()
        {
            Log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        }
    }
}
