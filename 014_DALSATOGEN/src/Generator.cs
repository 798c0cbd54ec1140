using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Lifetime;

namespace DALSATO.GEN {
    public class GeneratorDefinition: MarshalByRefObject {
        public string     path;
        public string     assembly;
        public string     type;
    }

    public abstract class AppDomainClass: MarshalByRefObject {
        private ILease _lease;

        /// <summary>
        /// A zero initial lease time makes the lease never expire. Remote objects then stay alive
        /// across the app domain boundary until the domain unloads.
        /// </summary>
        public override object InitializeLifetimeService() {
            if (this._lease == null) {
                this._lease = (ILease)base.InitializeLifetimeService();

            }
            if (this._lease.CurrentState == LeaseState.Initial) {
                this._lease.InitialLeaseTime = TimeSpan.Zero;

            }
            return this._lease;
        }
    }
}
