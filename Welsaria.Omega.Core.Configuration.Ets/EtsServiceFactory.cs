/*
 * Keeps one project object in a static field shared by all factory subclasses, set through
 * SetEtsProject.
 */
using System;

namespace Welsaria.Omega.Core.Configuration.Ets
{
    public abstract class EtsServiceFactory
    {
        protected static Object m_etsProject = null;

        public static void SetEtsProject(Object project)
        {
            m_etsProject = project;
        }
    }
}
