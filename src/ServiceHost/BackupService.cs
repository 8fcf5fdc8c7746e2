/*
 * Runs as a Windows service. On start it registers an encrypted server TCP channel on the
 * configured port and an encrypted client channel, then builds the Spring application context. A
 * start-up failure is logged and rethrown so the service fails to start; stopping does nothing.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.ServiceProcess;
using Microsoft.Extensions.Logging;
using Spring.Context.Support;
using PELDEBEX.ServerCluster.Channel.Encrypted;
using PELDEBEX.Utils.Common;

namespace ServiceHost
{
    /// <summary>
    /// 服务
    /// </summary>
    class BackupService : ServiceBase
    {
        #region 变量

        /// <summary>
        /// 日志管理器
        /// </summary>
        static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// 容器全局变量
        /// </summary>
        private IContainer components = null;

        #endregion

        #region 方法

        /// <summary>
        /// 构造方法
        /// </summary>
        public BackupService()
        {
            // Sets ServiceName from the same StringTable call (372) the installer uses, so the
            // names match.
            InitializeComponent();
        }

        /// <summary>
        /// 输出服务启动
        /// </summary>
        /// <param name="args"> 参数 </param>
        protected override void OnStart(string[] args)
        {
            logger.LogInformation("**************************");
            logger.LogInformation("服务启动");
            // A missing apiServicePort setting converts to 0; a non-numeric one throws
            // FormatException, which is caught below.
            try
            {
                // 获取服务通信端口
                int apiServicePort = Convert.ToInt32(ConfigurationManager.AppSettings["apiServicePort"]);
                EncryptedServerChannel.RegisterEncryptedTcpChannel("Encrypted", apiServicePort);
                // Both channels are registered before GetContext, so they exist while the context
                // is built.
                EncryptedClientChannel.RegisterEncryptedTcpChannel("ClientEncrypted", 60000, 600000);
                // The first call creates the root Spring context from configuration, so
                // object-creation errors surface here.
                ContextRegistry.GetContext();
                logger.LogInformation("服务启动完成");
                logger.LogInformation("**************************");
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "服务启动异常");
                // Rethrowing makes ServiceBase report the start as failed.
                throw;
            }
        }

        /// <summary>
        /// 输出服务停止
        /// </summary>
        protected override void OnStop()
        {
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">是否释放受管理资源</param>
        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Visual Studio生成的代码

        /// <summary>
        /// 设计器所需的方法 - 不要使用
        /// 代码编辑器修改此方法的内容
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // 服务
            // 
            this.ServiceName = StringTable.df95m5EluwIWu1g54i.adN4oilOp(372);
        }

        #endregion

        #endregion
    }
}
