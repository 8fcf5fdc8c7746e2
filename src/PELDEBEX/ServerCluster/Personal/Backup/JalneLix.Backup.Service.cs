using System;
using System.IO;
using System.Runtime.Remoting;
using System.ServiceProcess;
using System.Security.Principal;
using System.Reflection;
using System.Configuration.Install;
using System.ComponentModel;
using System.Configuration;
using log4net;
using PELDEBEX.ServerCluster.Channel.Encrypted;

using Spring.Context.Support;

namespace PELDEBEX.ServerCluster.Personal.Backup
{
    internal class BackupServer : ServiceBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "JalneLix Backup Server";
        }

        /// <summary>
        /// Called when service is started
        /// </summary>
        protected override void OnStart(string[] args)
        {
            m_logger.Info("Backup-Restore Service Starting...");
            m_logger.Info("Constructing Spring Object...");

            // Services start with the system folder as working directory, so relative paths in
            // configuration would resolve there without this.
            Environment.CurrentDirectory = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);

            try
            {
                // A missing "Port" setting gives null, which converts to zero; non-numeric text
                // throws and fails the start.
                int port = Convert.ToInt32(ConfigurationManager.AppSettings["Port"]);
                // Channels are registered before the Spring context so objects it builds can use
                // remoting at once.
                EncryptedServerChannel.RegisterEncryptedTcpChannel("gbackup", port);
                EncryptedClientChannel.RegisterEncryptedTcpChannel("gagent");

                // Only the side effect matters: the first call builds every configured object; the
                // returned context is not kept.
                ContextRegistry.GetContext();
                m_logger.Info("Spring Object Constructed");
                m_logger.Info("Backup-Restore Service Started");
            }
            catch(Exception ex)
            {
                m_logger.Error("Error on constructing spring object", ex);
                // Rethrowing makes the service control manager report the start as failed instead
                // of running half-initialised.
                throw;
            }
            }

        /// <summary>
        /// Called when service is stopped
        /// </summary>
        protected override void OnStop()
        {
        }

        public BackupServer()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        /// <summary>
        /// Static, so created once per process before any instance logs.
        /// </summary>
        private static readonly log4net.ILog m_logger = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
