namespace Welsaria.Omega.Core.Configuration.Ets
{
    /// <summary>
    /// Factory to get the instance of last leater proxy of ProjectManager
    /// </summary>
    public class EtsProjectManagerFactory : EtsServiceFactory
    {
        /// <summary>
        /// Returns an instance of <see cref="IEtsProjectManager"/>
        /// </summary>
        /// <returns>an instance of <see cref="IEtsProjectManager"/></returns>
        public static IEtsProjectManager Create()
        {
            // The proxy wraps a manager only when the base factory holds a project; otherwise it
            // is built without one.
            if (m_etsProject != null)
            {
                return new EtsProjectManagerProxy(new EtsProjectManager(m_etsProject, true));
            }
            else
            {
                return new EtsProjectManagerProxy();
            }
        }
    }
}
