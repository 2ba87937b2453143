/*
 * Callbacks for the end of initialization: one for success and one that receives the details of an
 * incompatible version.
 */
using System;
using LaserTag.Edge.Client.Domain;

namespace LaserTag.Edge.Client.States
{
    internal sealed class InitializingListener
    {
        public readonly Action Initialized;
        public readonly Action<IncompatibleVersionInformation> IncompatibleVersion;


        public InitializingListener(Action initialized, Action<IncompatibleVersionInformation> incompatibleVersion)
        {
            Initialized = initialized;
            IncompatibleVersion = incompatibleVersion;
        }
    }
}
