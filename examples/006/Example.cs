// Starts the tuner SDK (on the stand-in tuner), walks its controls and shows one error path.
using System;
using System.Linq;
using System.Threading;
using Ixtevik.DigitalTV;
using Ixtevik.DigitalTV.Type;

static class Example
{
    static void Main()
    {
        // The event callback sets this handle; the wait near the end reports whether any event
        // arrived within two seconds.
        var received = new ManualResetEvent(false);
        // SdkRoot is created with the event callback, and the using block disposes it after the
        // error path has also run.
        using (SdkRoot root = SdkRoot.Initialize((s, e) => { Console.WriteLine("event: " + e.DtvEvent + " " + string.Join(",", e.Args)); received.Set(); }, false))
        {
            IDeviceControl device = root.GetIDeviceControl();
            device.SearchDevice();
            foreach (var d in device.GetDeviceList()) Console.WriteLine("device " + d.Key + ": " + d.Value.DeviceName);

            var services = root.GetIProgramControl().GetServiceList();
            foreach (var s in services.Values) Console.WriteLine("service " + s.ChannelServiceId + ": " + s.BroadcastTypes + " " + s.ServiceName);
            // First() takes the first service key as the channel, so an empty service list throws
            // InvalidOperationException here.
            uint channel = services.Keys.First();
            ProgramInfo now = root.GetIProgramControl().GetProgramInfo(channel, SearchDirection.Next);
            Console.WriteLine("next programme: " + now.EventName + " at " + now.StartTime);

            IReservationControl reservations = root.GetIReservationControl();
            // The reservation copies the programme's id, start, duration and name, and records it
            // on the chosen channel.
            uint id = reservations.SetReservation(new ReservationInfo { ChannelServiceId = channel, EventId = now.EventId, StartTime = now.StartTime, Duration = now.Duration, ReservationType = ReservationType.Record, Title = now.EventName });
            foreach (var r in reservations.GetReservationList().Values) Console.WriteLine("reservation " + r.ReservationId + ": " + r.Title);

            IConfig config = root.GetIConfig();
            Console.WriteLine("zip code: " + config.GetZipCode());
            config.SetZipCode(1500001);
            Console.WriteLine("zip code now: " + config.GetZipCode());

            Console.WriteLine("event received: " + received.WaitOne(2000));
            try
            {
                // Only ArgumentOutOfRangeException is caught; ParamName shows which argument was
                // rejected, and any other exception leaves the using block.
                root.GetIProgramControl().GetServiceList(BroadcastTypes.None, 65535);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                Console.WriteLine("bad argument: " + ex.GetType().Name + " (" + ex.ParamName + ")");
            }
        }
        // Printed after the using block has disposed the SdkRoot.
        Console.WriteLine("disposed");
    }
}
