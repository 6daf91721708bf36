/*
 * Keeps the session factory passed in at construction, and lets subclasses open a new NHibernate
 * session on each call that the caller then owns and must dispose.
 */
using CalteNix.Addax.Entities;
using CalteNix.Addax.Services;
using NHibernate;
using NHibernate.Util;

namespace CalteNix.Addax.Database
{
    public class ServiceBase
    {
        private ISessionFactory factory;

        public ServiceBase(ISessionFactory sessionFactory)
        {
            this.factory = sessionFactory;
        }

        protected ISession NewSession()
        {
            return factory.OpenSession();
        }
    }
}
