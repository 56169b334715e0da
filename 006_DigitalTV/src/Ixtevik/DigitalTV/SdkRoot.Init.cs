/*
 * Creates the one SdkRoot instance and wires up its native control block, session, event manager
 * and eight controls. Initialize_ checks the arguments and the instance count under a lock before
 * constructing the root. Init_ opens the session, allocates the block that every control shares by
 * pointer, and hooks the event manager last. Native events then flow into OnNativeEvent_, which
 * updates the device or content control before raising the public DtvEvent. UnmanageDispose_
 * undoes this in reverse: unhooking events, disposing controls, closing the session and freeing
 * the block.
 */
using System;
using DigitalTvTuner;
using Ixtevik.DigitalTV.Type;

namespace Ixtevik.DigitalTV
{
    public sealed partial class SdkRoot
    {
        /// <summary>
        /// Static, so one lock guards the instanceCount_ check and set across all threads; two
        /// concurrent Initialize_ calls cannot both pass the check.
        /// </summary>
        private static readonly object initLock_ = new object();

        /// <summary>
        /// The argument checks sit inside the try, so their exceptions are logged before being
        /// rethrown, and LEAVE is logged on every path. Only a call made while instanceCount_ is 0
        /// succeeds; any later call throws InvalidOperationException.
        /// </summary>
        private static SdkRoot Initialize_(EventHandler<DtvEventArgs> eventHandler, bool isSlave, InitParameter parameter)
        {
            Logger.Initialize();
            Logger.PutLog("ENTER " + "Ixtevik::DigitalTV::SdkRoot::Initialize", "SdkRoot");
            try
            {
                if (eventHandler == null)
                {
                    throw new ArgumentNullException("eventHandler");
                }
                if (parameter == null)
                {
                    throw new ArgumentNullException("parameter");
                }
                lock (initLock_)
                {
                    if (instanceCount_ != 0)
                    {
                        throw new InvalidOperationException("Already initialized.");
                    }
                    SdkRoot root = new SdkRoot(eventHandler, isSlave, parameter);
                    // Set only after the constructor returns, so a constructor that throws leaves
                    // the count at 0 and a later Initialize_ can try again.
                    instanceCount_ = 1;
                    return root;
                }
            }
            catch (Exception ex)
            {
                Logger.PutLog("EXCEPTION with message '" + ex.ToString() + "'", "SdkRoot");
                throw;
            }
            finally
            {
                Logger.PutLog("LEAVE " + "Ixtevik::DigitalTV::SdkRoot::Initialize", "SdkRoot");
            }
        }

        private unsafe void Init_(EventHandler<DtvEventArgs> inEventHandler, bool inIsSlave, InitParameter inParameter)
        {
            isSlave_ = inIsSlave;
            isRestrictedMode_ = (inParameter.RestrictionFlags & RestrictionFlags.DisableDeviceDetection) != 0;
            // Opened outside the try. If OpenSession fails, NativeLayer.Check throws before
            // anything else is allocated, so there is nothing to release yet.
            session_ = new SdkSession();
            try
            {
                // AllocHGlobal memory is not zeroed, so both fields are written immediately. Every
                // control receives this same pointer, which is why UnmanageDispose_ frees it only
                // after the controls are disposed.
                arthurCtrl_ = (ArthurControl*)NativeLayer.Allocate((uint)sizeof(ArthurControl));
                arthurCtrl_->Session = session_.Handle;
                arthurCtrl_->IsSlave = inIsSlave ? 1 : 0;

                // Created before the controls because the loop below hands it to each one as its
                // owner.
                eventManager_ = new EventManager(inEventHandler);
                deviceControl_ = new DeviceControl(arthurCtrl_, inIsSlave, inParameter.EnableOutputCapabilityDetection);
                configControl_ = new ConfigControl(arthurCtrl_);
                programControl_ = new ProgramControl(arthurCtrl_);
                reservationControl_ = new ReservationControl(arthurCtrl_);
                contentControl_ = new ContentControl(arthurCtrl_);
                mailControl_ = new MailControl(arthurCtrl_);
                // SystemControl takes deviceControl_, so DeviceControl must be constructed before
                // it.
                systemControl_ = new SystemControl(arthurCtrl_, deviceControl_);
                commandControl_ = new CommandControl(arthurCtrl_);
                foreach (BaseControl control in Controls_())
                {
                    control.SetMyOwnerPtr_(eventManager_);
                }
                // Subscribed last, so no native event can reach OnNativeEvent_ while controls are
                // still being created.
                eventManager_.EventRaised += OnNativeEvent_;
            }
            catch (Exception)
            {
                // Disposes whichever controls, session and block exist so far. UnmanageDispose_
                // only flags and unhooks the event manager, so it is disposed separately here.
                UnmanageDispose_();
                if (eventManager_ != null)
                {
                    eventManager_.Dispose();
                    eventManager_ = null;
                }
                throw;
            }
        }

        private BaseControl[] Controls_()
        {
            // Builds a new array on each call, in a fixed order. Entries are null before they are
            // constructed and after UnmanageDispose_, so callers other than Init_ must check for
            // null.
            return new BaseControl[] { deviceControl_, configControl_, programControl_, reservationControl_, contentControl_, mailControl_, systemControl_, commandControl_ };
        }

        // ネイティブイベントをDtvEventに変換して通知する
        private void OnNativeEvent_(object sender, NativeEventArgs e)
        {
            // Fields are copied to locals so a concurrent teardown that nulls them cannot cause a
            // NullReferenceException between the null check and the call.
            EventManager owner = eventManager_;
            if (owner == null)
            {
                return;
            }
            // Codes not listed here are ignored. In each listed case, the internal control update
            // runs before the public handler is invoked.
            switch (e.EventCode)
            {
                case TunerLibrary.EvDeviceDetected:
                    DeviceControl detecting = deviceControl_;
                    if (detecting != null)
                    {
                        detecting.OnDeviceDetected_();
                    }
                    owner.InvokeHandler(DtvEvent.DeviceDetected, e.Parameter);
                    break;
                case TunerLibrary.EvDeviceDetectionComplete:
                    // This is the only case that raises its event without the native parameter.
                    owner.InvokeHandler(DtvEvent.DeviceDetectionComplete);
                    break;
                case TunerLibrary.EvReservationAdd:
                    owner.InvokeHandler(DtvEvent.ReservationAdd, e.Parameter);
                    break;
                case TunerLibrary.EvReservationDelete:
                    owner.InvokeHandler(DtvEvent.ReservationDelete, e.Parameter);
                    break;
                case TunerLibrary.EvProgramScanStart:
                    owner.InvokeHandler(DtvEvent.ProgramScanStart, e.Parameter);
                    break;
                case TunerLibrary.EvProgramScanComplete:
                case TunerLibrary.EvProgramScanAbort:
                    DeviceControl device = deviceControl_;
                    if (device != null)
                    {
                        device.OnProgramScanEnd_(e.Parameter);
                    }
                    // Complete and Abort share the device update; the comparison then picks the
                    // matching DtvEvent.
                    owner.InvokeHandler(e.EventCode == TunerLibrary.EvProgramScanComplete ? DtvEvent.ProgramScanComplete : DtvEvent.ProgramScanAbort, e.Parameter);
                    break;
                case TunerLibrary.EvContentUpdate:
                    ContentControl content = contentControl_;
                    if (content != null)
                    {
                        content.OnContentUpdate_();
                    }
                    owner.InvokeHandler(DtvEvent.ContentUpdate, e.Parameter);
                    break;
            }
        }

        private unsafe void UnmanageDispose_()
        {
            EventManager owner = eventManager_;
            if (owner != null)
            {
                // IsDeleting is set before unhooking. The teardown order matters: controls are
                // disposed before the session closes and the block they point to is freed.
                owner.IsDeleting = true;
                owner.EventRaised -= OnNativeEvent_;
            }
            foreach (BaseControl control in Controls_())
            {
                if (control != null)
                {
                    control.Dispose();
                }
            }
            deviceControl_ = null;
            configControl_ = null;
            programControl_ = null;
            reservationControl_ = null;
            contentControl_ = null;
            mailControl_ = null;
            systemControl_ = null;
            commandControl_ = null;
            // The null checks and resets make a second call skip everything already released.
            if (session_ != null)
            {
                session_.Dispose();
                session_ = null;
            }
            if (arthurCtrl_ != null)
            {
                NativeLayer.Free((void*)arthurCtrl_);
                arthurCtrl_ = null;
            }
        }
    }
}
