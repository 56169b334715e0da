/*
 * Writes the config file's registry hash, then exits with 0 on success and -1 otherwise.
 */
using System;
using Ixtevik.DTV_X.Model;

namespace Ixtevik.DTV_X.Model
{
    class PostInstaller
    {
        static int Main(String[] args)
        {
            if (CCCheck.WriteHashValue())
            {
                return 0;
            }

            return -1;
        }
    }
}
