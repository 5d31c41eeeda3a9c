// Stand-in for the vendor's serial-number web service: starts SerNumServer on 127.0.0.1
// (port from the first argument, default 8731, the port of the program's default setting) and runs until killed.
using System;
using System.Threading;

namespace SerNumService
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8731;
            using (new SerNumServer(port))
            {
                Console.WriteLine("SerNumService: http://127.0.0.1:{0}/CheckSerNumWebService.asmx", port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
