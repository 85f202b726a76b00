/*
 * Lazily creates and hands out one shared instance of each installer data object, so all code
 * reading through DataFactory.Get sees the same EULA, install, update, progress, completed and
 * setup state. The factory itself and each property build their object on first access and return
 * the cached one afterwards.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using WindowsFirewallControl.Data;

namespace WindowsFirewallControl.Factory
{
    class DataFactory
    {
        private static DataFactory m_DataFactory;
        internal static DataFactory Get => m_DataFactory ?? (m_DataFactory = new DataFactory());
        /// <summary>
        /// Private, so the one instance can only come from Get.
        /// </summary>
        private DataFactory() { }

        private DataEula m_DataEula;
        public DataEula DataEula => m_DataEula ?? (m_DataEula = new DataEula());

        private DataInstall m_DataInstall;
        public DataInstall DataInstall => m_DataInstall ?? (m_DataInstall = new DataInstall());

        private DataUpdate m_DataUpdate;
        public DataUpdate DataUpdate => m_DataUpdate ?? (m_DataUpdate = new DataUpdate());

        private DataCompleted m_DataCompleted;
        public DataCompleted DataCompleted => m_DataCompleted ?? (m_DataCompleted = new DataCompleted());

        private DataProgress m_DataProgress;
        public DataProgress DataProgress => m_DataProgress ?? (m_DataProgress = new DataProgress());

        private DataOldVersion m_DataOldVersion;
        public DataOldVersion DataOldVersion => m_DataOldVersion ?? (m_DataOldVersion = new DataOldVersion());

        private DataExisting m_DataExisting;
        public DataExisting DataExisting => m_DataExisting ?? (m_DataExisting = new DataExisting());

        private SetupData m_SetupData;
        /// <summary>
        /// Carries the values shared across the install, update and run steps, such as
        /// InstallationFolder, AlreadyInstalled, Run and Close.
        /// </summary>
        public SetupData SetupData => m_SetupData ?? (m_SetupData = new SetupData());

    }
}
