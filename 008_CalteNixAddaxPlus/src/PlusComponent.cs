/*
 * Autofac component for the Plus module: GetModules yields a single PlusModule to register,
 * Activate and Deactivate do nothing, and Name returns a fixed string.
 */
using System.Collections.Generic;
using Autofac;

namespace CalteNix.Addax.Plus
{
    class PlusComponent : IComponent
    {

        #region IComponent Members

        public void Activate(ILifetimeScope scope)
        {
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetModules()
        {
            yield return new PlusModule();
        }

        public string Name
        {
            get
            {
                return "PlusModule";
            }
        }

        #endregion
    }
}
