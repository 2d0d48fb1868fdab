using System;

namespace Suction
{
    static class Program
    {
        // the start: check for updates, nothing more
        [STAThread]
        static void Main()
        {
            new UpdateClient().checkForUpdates();
        }
    }
}
