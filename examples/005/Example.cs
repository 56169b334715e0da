// 005 example: every IPixCognitive call against the stand-in service (stubs/CognitiveService),
// then one call that the service refuses (nothing is playing any more), so false comes back.
using System;
using System.Collections.Generic;
using Ixtevik.CognitiveModel;
using Ixtevik.CognitiveModel.Type;

namespace Ixtevik.Examples.CognitiveModel
{
    static class Example
    {
        static void Main(string[] args)
        {
            // The first command-line argument, if given, replaces the default service address.
            string address = args.Length > 0 ? args[0] : "http://localhost:8765/";
            // Application, device and user data are built once and passed to every event call
            // below.
            var common = new CommonEventData(new Application("example", "1.0", new Platform("Windows", "10", "x64")),
                                             new List<DeviceName> { new DeviceName("tuner") }, new User("viewer", 13));
            // This content is shared by LivePlay and FilePlay: one service and one programme with
            // a single content entry.
            var content = new ContentData
            {
                Service = new Service(101, Broadcasting.adtv),
                Program = new Program { EventId = 7, StartTime = DateTime.Now, Name = "news", ContentsList = new List<Content> { new Content(1, 2, 3) } },
            };
            var reservation = new Reservation { ReservationId = 5, Service = new Service(102, Broadcasting.adtv) };

            // The model comes from the PixCognitiveRoot singleton and is given the address and a
            // client name before any call below uses it.
            var model = PixCognitiveRoot.Instance.IPixCognitive;
            model.Initialize(address, "example-client");
            Console.WriteLine("ReservationEvent   {0}", model.ReservationEvent(UpdateType.Add, common, reservation));
            Console.WriteLine("ReservationCustom  {0}", model.ReservationCustom(UpdateType.Add, common, reservation));
            Console.WriteLine("ReservationDeleted {0}", model.ReservationDeleted(common, reservation));
            Console.WriteLine("LivePlay           {0}", model.LivePlay(common, new Status(new Video(new Window(640, 480, WindowState.normal)), new Audio(30)), content));
            Console.WriteLine("LiveStop           {0}", model.LiveStop(common));
            Console.WriteLine("FilePlay           {0}", model.FilePlay(common, new Stream { Time = DateTime.Now, Speed = 1.0 }, content));
            Console.WriteLine("FileStop           {0}", model.FileStop(common));
            var ids = new List<ushort> { 101, 102, 103 };
            // GetPreviewPoint and GetThumbnailUri return tasks; .Result blocks until each task
            // finishes and yields key/value pairs, printed one per line.
            foreach (var point in model.GetPreviewPoint(Broadcasting.adtv, ids).Result)
                Console.WriteLine("preview point  {0}: {1}", point.Key, point.Value);
            foreach (var uri in model.GetThumbnailUri(Broadcasting.adtv, ids).Result)
                Console.WriteLine("thumbnail      {0}: {1}", uri.Key, uri.Value);
            Console.WriteLine("LiveStop again     {0} (refused: nothing is playing)", model.LiveStop(common));
            // The root is disposed only after every call has returned, including the lookups
            // waited on through .Result.
            PixCognitiveRoot.Instance.Dispose();
        }
    }
}
