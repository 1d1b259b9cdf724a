using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using Valvaren.Hrs.PresentationModel;
using Spring.Context;
using Spring.Context.Support;

namespace Valvaren.Hrs.UILogic
{
	public static class ViewContextCreator
    {
        #region static methods

        /// <summary>
        /// Create a view context for the supplied @type.
        /// </summary>
        /// <param name="type"> Type of the view context </param>
        /// <returns> The viewcontext </returns>
        public static IViewContext Create(Type type)
        {
            // A new Spring context is loaded from ViewContexts.xml on every call, so singletons
            // there are not shared between calls.
            var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            var file = dir + @"\ViewContexts.xml";
            var springFactory = new XmlApplicationContext(true, file);

            // Objects are keyed by the type's full name; a missing id or an object not
            // implementing IViewContext ends in the exception below.
            var vc = springFactory.GetObject(type.FullName) as IViewContext;
            isOk(vc);

            return vc;
        }

        private static void isOk(IViewContext viewCtx)
        {
            if (viewCtx == null)
            {
                throw new InvalidOperationException("CreateViewContext: Could not create ViewContext");
            }
        }

        #endregion
    }
}
