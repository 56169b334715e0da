/*
 * Public root of the SDK. The static Initialize overloads fill an InitParameter with defaults and
 * pass it to Initialize_. The private constructor hands the same values to Init_. The instance
 * then hands out the control objects through getters, which refuse in restricted or slave mode, or
 * when the command control is absent. Dispose marks the instance disposed, runs the unmanaged
 * cleanup shared with the finalizer path, and then disposes the event manager.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

using Ixtevik.DigitalTV.Type;

namespace Ixtevik.DigitalTV
{
    /// <summary>
    /// SDKの全ての機能の最上位ルートクラス
    /// </summary>
    public sealed partial class SdkRoot : IDisposable
    {
        /// <summary>
        /// The count is static, so all instances share it. Dispose_ sets it back to zero instead of
        /// decrementing it.
        /// </summary>
        static private int instanceCount_ = 0;
        private Mutex mutex_ = null;
        private bool dispose_Complete_ = false;

        private unsafe ArthurControl* arthurCtrl_;
        private EventManager eventManager_;
        private DeviceControl deviceControl_;
        private ConfigControl configControl_;
        private ProgramControl programControl_;
        private ReservationControl reservationControl_;
        private ContentControl contentControl_;
        private MailControl mailControl_;
        private SystemControl systemControl_;
        private CommandControl commandControl_;

        /// <summary>
        /// These are fixed identifiers held as constants, so every instance uses the same value.
        /// </summary>
        private const string fixedGUIDForDeleteMutex_ = "647BD594-84A1-4BC6-BAE2-431F94AFC843";
        private const string fixedGUIDForOpenMutex_ = "3D00DE5D-E207-47D3-80C4-83028EFDB3AA";
        private bool isSlave_ = false;
        private SdkSession session_;
        private bool isRestrictedMode_ = false;

        /// <summary>
        /// Instances can only be built inside this class. Callers go through Initialize.
        /// </summary>
        private SdkRoot(System.EventHandler<DtvEventArgs> inEventHandler, bool inIsSlave, InitParameter inParameter)
        {
            this.Init_(inEventHandler, inIsSlave, inParameter);
        }

        private void Dispose_()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::~SdkRoot", "SdkRoot");

            // The flag is set before Finalize_ runs, so the explicit path does not log "Not called
            // Dispose".
            dispose_Complete_ = true;

            Finalize_();

            // The field is read once into a local, so the null test and Dispose act on the same
            // reference.
            EventManager eventManager = eventManager_;
            if (eventManager != null)
            {
                eventManager.Dispose();
                eventManager_ = null;
            }

            instanceCount_ = 0;
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::~SdkRoot", "SdkRoot");
        }

        /// <summary>
        /// On the finalizer path the flag is still false, so the warning is logged. Both paths end
        /// in UnmanageDispose_.
        /// </summary>
        private void Finalize_()
        {
            if (!dispose_Complete_)
            {
                Logger.PutLog("LOG " + "Ixtevik::DigitalTV::SdkRoot::!SdkRoot" + " " + "Not called Dispose", "SdkRoot");
            }
            UnmanageDispose_();
        }

        public static SdkRoot Initialize(EventHandler<DtvEventArgs> eventHandler, bool isSlave, InitParameter parameter)
        {
            return Initialize_(eventHandler, isSlave, parameter);
        }

        /// <summary>
        /// The convenience overloads all turn output capability detection off. Only the
        /// InitParameter overload lets a caller turn it on.
        /// </summary>
        public static SdkRoot Initialize(EventHandler<DtvEventArgs> eventHandler, bool isSlave, bool inhibitStandbyControl,
            CharacterSet characterSet)
        {
            InitParameter param = new InitParameter();
            param.InhibitStandbyControl = inhibitStandbyControl;
            param.CharacterSet = characterSet;
            param.EnableOutputCapabilityDetection = false;
            return Initialize_(eventHandler, isSlave, param);
        }

        /// <summary>
        /// With this overload the character set defaults to AribCompatible.
        /// </summary>
        public static SdkRoot Initialize(EventHandler<DtvEventArgs> eventHandler, bool isSlave, bool inhibitStandbyControl)
        {
            InitParameter param = new InitParameter();
            param.InhibitStandbyControl = inhibitStandbyControl;
            param.CharacterSet = CharacterSet.AribCompatible;
            param.EnableOutputCapabilityDetection = false;
            return Initialize_(eventHandler, isSlave, param);
        }

        /// <summary>
        /// With this overload standby control is inhibited and the character set is AribCompatible.
        /// </summary>
        public static SdkRoot Initialize(EventHandler<DtvEventArgs> eventHandler, bool isSlave)
        {
            InitParameter param = new InitParameter();
            param.InhibitStandbyControl = true;
            param.CharacterSet = CharacterSet.AribCompatible;
            param.EnableOutputCapabilityDetection = false;
            return Initialize_(eventHandler, isSlave, param);
        }

        public static WifiRouterSetting GetWifiRouterSetting()
        {
            // The logger is initialized here because this static method runs without an SdkRoot
            // instance.
            Logger.Initialize();
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetWifiRouterSetting", "SdkRoot");
            try
            {
                // The try body always raises "Not supported", and the message test rethrows it, so
                // callers always receive InvalidOperationException after it is logged. Using throw
                // ex resets the exception's stack trace to this method.
                throw new System.InvalidOperationException("Not supported");
            }
            catch (System.InvalidOperationException ex)
            {
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                if (ex.Message == "Not supported")
                {
                    throw ex;
                }
                return new WifiRouterSetting();
            }
            catch (Exception ex)
            {
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                return new WifiRouterSetting();
            }
            finally
            {
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetWifiRouterSetting", "SdkRoot");
            }
        }

        public static void GetWifiChannelInfo(out uint channelNumber, out bool isHTPHY)
        {
            Logger.Initialize();
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetWifiChannelInfo", "SdkRoot");
            try
            {
                // Every call ends in this exception, so the out parameters never reach the caller
                // with values.
                throw new System.InvalidOperationException("Not supported");
            }
            catch (Exception ex)
            {
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                throw ex;
            }
            finally
            {
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetWifiChannelInfo", "SdkRoot");
            }
        }
        /// <summary>
        /// デバイス制御のための、インタフェース取得関数
        /// </summary>
        /// <returns>IDeviceControl</returns>
        public IDeviceControl GetIDeviceControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIDeviceControl", "SdkRoot");
            // Restricted mode blocks device control. The other getters do not check this flag.
            if (isRestrictedMode_)
            {
                System.Exception ex =
                new System.InvalidOperationException("Not supported by restriction mode.");
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIDeviceControl", "SdkRoot");
                throw ex;
            }

            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIDeviceControl", "SdkRoot");
            return deviceControl_;
        }

        /// <summary>
        /// 設定情報取得、設定変更のための、インタフェース取得関数
        /// </summary>
        /// <returns>IConfig</returns>
        public IConfig GetIConfig()
        {
            // No mode check here, so slave and restricted instances still receive the config
            // interface.
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIConfig", "SdkRoot");
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIConfig", "SdkRoot");
            return configControl_;
        }

        /// <summary>
        /// プログラム制御のための、インタフェース取得関数
        /// </summary>
        /// <returns>IProgramControl</returns>
        public IProgramControl GetIProgramControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIProgramControl", "SdkRoot");
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIProgramControl", "SdkRoot");
            return programControl_;
        }

        /// <summary>
        /// 番組予約制御のための、インタフェースの取得関数
        /// </summary>
        /// <returns>IReservationControl</returns>
        public IReservationControl GetIReservationControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIReservationControl", "SdkRoot");
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIReservationControl", "SdkRoot");
            return reservationControl_;
        }

        /// <summary>
        /// 記録制御のための、インタフェース取得関数
        /// </summary>
        /// <returns>IContentControl</returns>
        public IContentControl GetIContentControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIContentControl", "SdkRoot");
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIContentControl", "SdkRoot");
            return contentControl_;
        }

        /// <summary>
        /// メール制御のための、インタフェースの取得関数
        /// </summary>
        /// <returns>IMailControl</returns>
        public IMailControl GetIMailControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetIMailControl", "SdkRoot");
            // Slave instances cannot get mail control. The same rule applies to system control
            // below.
            if (isSlave_)
            {
                System.Exception ex =
                    new System.InvalidOperationException("Not supported by slave mode.");
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIMailControl", "SdkRoot");
                throw ex;
            }
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetIMailControl", "SdkRoot");
            return mailControl_;
        }

        /// <summary>
        /// システム制御のための、インタフェースの取得関数
        /// </summary>
        /// <returns>ISystemControl</returns>
        public ISystemControl GetISystemControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetISystemControl", "SdkRoot");
            if (isSlave_)
            {
                System.Exception ex =
                    new System.InvalidOperationException("Not supported by slave mode.");
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetISystemControl", "SdkRoot");
                throw ex;
            }
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetISystemControl", "SdkRoot");
            return systemControl_;
        }

        public ICommandControl GetICommandControl()
        {
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::GetICommandControl", "SdkRoot");
            // A null command control is reported as "Not supported" instead of being returned as
            // null.
            if (commandControl_ == null)
            {
                System.Exception ex = new System.InvalidOperationException("Not supported");
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetICommandControl", "SdkRoot");
                throw ex;
            }
            Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::GetICommandControl", "SdkRoot");
            return commandControl_;
        }

        #region finalyzers

        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)]bool isDisposing)
        {
            // Dispose_ calls Finalize_ itself, so the unmanaged cleanup runs on both branches.
            if (isDisposing)
            {
                Dispose_();
                return;
            }

            Finalize_();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);// デストラクタ不要の宣言
        }
        #endregion
    }
}
