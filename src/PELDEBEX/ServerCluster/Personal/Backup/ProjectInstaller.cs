/*
 * RunInstaller(true) lets InstallUtil find this installer. After the designer settings are
 * applied, it replaces the service's name, display name and description.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace PELDEBEX.ServerCluster.Personal.Backup
{
    /// <summary>
    /// 安装程序
    /// </summary>
    [RunInstaller(true)]
    public partial class ProjectInstaller : Installer
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public ProjectInstaller()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which creates serviceInstaller; its values override
            // the designer's.
            InitService();
        }

        /// <summary>
        /// 初始化服务
        /// </summary>
        private void InitService()
        {
            this.serviceInstaller.ServiceName = StringTable.df95m5EluwIWu1g54i.adN4oilOp(372);
            this.serviceInstaller.DisplayName = "WebFrame.Client.Service";
            this.serviceInstaller.Description = "WebFrame.Client.Service";
        }
    }
}
