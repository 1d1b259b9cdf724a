/*
 * Answers native queries about the views of the active study. It can give a view's screen
 * rectangle or its view context from a guid, the zoom of one IViewContextSpr view, the smallest
 * positive GetZoomToFitAnatomyZoomFactorAndZoomCentre factor across visible IViewContextSpr views,
 * and whether any such view is visible. The zoom and visibility queries run private workers
 * through ApplicationThread.Execute and unpack the returned object, usually a double array, into
 * out values. Workers find the view host whose context id matches and read from its visual. A
 * factor of 0 means nothing was found and makes the Try methods return false.
 */
namespace Valvaren.Hrs
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Threading;
    using Valvaren.Hrs.CliUtils;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.PresentationModel;
    using Valvaren.Hrs.UILogic;
    using Valvaren.Hrs.UILogic.KeyViewController;

    // Managed Class
    internal sealed class ManagedHelper
    {
        /// <summary>
        /// Expects the view guid at arrParams[0] and returns a boxed Rect or null. Example: an area
        /// 1000x800 at (100,50) with placement Left 0.25, Top 0.5, Width 0.5, Height 0.5 gives X
        /// 350, Y 450, Width 500, Height 400.
        /// </summary>
        public static object GetViewContextRectFromGuid(object[] arrParams)
        {
            IViewContext viewContext = null;

            Guid viewportGuid = (Guid)arrParams[0];

            if (DisplayProtocolMapper.TryGetViewContextFromActiveStudy(viewportGuid, out viewContext))
            {
                if (viewContext != null)
                {
                    PlacementDescription placementDesc = viewContext.PlacementDescription;
                    Rect placementRect = placementDesc.Placement; // float number is a percentage

                    // This is the pixel rectangle of the whole view-context area on the monitor,
                    // and the placement fractions are scaled into it.
                    Rect contextVpPixelRect = viewContext.DisplayArea.MonitorInformation.Value.ViewContextAreaInScreenCoordinates;

                    Rect returnRect = new Rect(0, 0, 0, 0);

                    double xPlustOffset = contextVpPixelRect.Width * placementRect.Left;
                    // The (int) casts truncate toward zero, so the position and size land on whole
                    // pixels.
                    returnRect.X = (int)(contextVpPixelRect.Left + xPlustOffset);

                    double yPlusOffset = contextVpPixelRect.Height * placementRect.Top;
                    returnRect.Y = (int)(contextVpPixelRect.Top + yPlusOffset);

                    returnRect.Height = (int)(contextVpPixelRect.Height * placementRect.Height);
                    returnRect.Width = (int)(contextVpPixelRect.Width * placementRect.Width);

                    return returnRect;
                }
            }

            // Returned when the active study has no context for the guid, or maps it to null.
            return (null);
        }

        /// <summary>
        /// Runs on the calling thread, unlike the zoom queries. viewContext is cleared first and
        /// again on failure, so a false result leaves it null; U1 returns a one-byte native bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryGetViewContext(Guid viewGuid, ref IViewContext viewContext)
        {
            viewContext = null;

            if (DisplayProtocolMapper.TryGetViewContextFromActiveStudy(viewGuid, out viewContext))
            {
                return true;
            }
            else
            {
                viewContext = null;
                return false;
            }
        }

        /// <summary>
        /// Spreads the worker's three doubles into factor and centre. A factor of 0, left when no
        /// matching host with a visual is found, gives false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryGetZoomFromViewContext([Out]IViewContextSpr viewContext, out double factor, out double centerX, out double centerY)
        {
            object[] rst = new object[1] { viewContext };
            double[] returnArray = (double[])ApplicationThread.Execute(DispatcherPriority.Normal, GetZoomFromViewContext, rst);

            factor = returnArray[0];
            centerX = returnArray[1];
            centerY = returnArray[2];

            return (factor > 0) ? true : false;
        }
        
        /// <summary>
        /// Returns true only for a positive factor; 0 means no visible IViewContextSpr view had a
        /// host that reported a positive value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool TryGetWCZFAFromVisibleSprViews(out double zoomFactor)
        {
            double[] rst = (double[])ApplicationThread.Execute(DispatcherPriority.Normal, GetWCZFAFromVisibleSprViews, null);
            zoomFactor = rst[0];

            return (zoomFactor > 0) ? true : false;
        }

        /// <summary>
        /// Scans the active stage of the active display protocol and stops at the first
        /// IViewContextSpr. A missing protocol or stage gives false.
        /// </summary>
        private static object HasVisibleSprView(object[] args)
        {
            bool returnValue = false;
            Stage activeStage = null;
            var displayProtocol = Root.GetRoot().ActiveDisplayProtocol;
            if (displayProtocol != null)
            {
                activeStage = displayProtocol.ActiveStage;
            }

            if (activeStage != null)
            {
                foreach (var visible in activeStage.ViewContexts)
                {
                    if (visible as IViewContextSpr != null)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Unboxes the bool the worker returns as an object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool HasVisibleSprView()
        {
            return (bool)ApplicationThread.Execute(DispatcherPriority.Normal, HasVisibleSprView, null);
        }

        /// <summary>
        /// Returns [factor, centreX, centreY], all 0 unless a view host with the same context id
        /// has a non-null visual.
        /// </summary>
        private static object GetZoomFromViewContext(object[] arrParams)
        {
            double[] returnArray = new double[3];
            returnArray[0] = 0.0;
            returnArray[1] = 0.0;
            returnArray[2] = 0.0;

            IViewContextSpr viewContext = (IViewContextSpr)arrParams[0];

            if (viewContext != null)
            {
                foreach (var viewHost in AllViewHosts.ViewHosts)
                {
                    if (viewHost != null)
                    {
                        if (viewHost.ViewContext.Id == viewContext.Id)
                        {
                            IMatchROI mtchROI = (IMatchROI)(object)viewHost.Visual;
                            // Only a null visual fails this test; the loop then moves on to later
                            // hosts.
                            if (mtchROI != null)
                            {
                                double factor = 0.0;
                                Vector2 center = new Vector2(0.0, 0.0);
                                mtchROI.GetZoomFactorAndZoomCentre(out factor, out center);

                                returnArray[0] = factor;
                                returnArray[1] = center.X;
                                returnArray[2] = center.Y;

                                break;
                            }
                        }
                    }
                }
            }

            return returnArray;
        }

        /// <summary>
        /// Keeps the smallest positive value across the visible IViewContextSpr views, each read
        /// from its own matching host. Example: the values 1.5, 0 and 1.2 give 1.2, because the 0
        /// is ignored; if all values are 0 the result stays 0.
        /// </summary>
        private static object GetWCZFAFromVisibleSprViews(object[] args)
        {
            double[] returnArray = new double[1];

            double zoomFactor = 0.0;
            Stage activeStage = null;
            var displayProtocol = Root.GetRoot().ActiveDisplayProtocol;
            if (displayProtocol != null)
            {
                activeStage = displayProtocol.ActiveStage;
            }

            if (activeStage != null)
            {
                foreach (var visible in activeStage.ViewContexts)
                {
                    IViewContextSpr sprContext = visible as IViewContextSpr;
                    if (sprContext != null)
                    {
                        foreach (var vh in AllViewHosts.ViewHosts)
                        {
                            if (vh != null)
                            {
                                if (vh.ViewContext.Id == sprContext.Id)
                                {
                                    IMatchROI mtchROI = (IMatchROI)(object)vh.Visual;
                                    if (mtchROI == null)
                                    {
                                        // A host with a null visual ends the search for this view
                                        // without a value.
                                        break;
                                    }

                                    double wczfa = 0.0;
                                    Vector2 acwzfaCenter = new Vector2(0.0, 0.0);
                                    mtchROI.GetZoomToFitAnatomyZoomFactorAndZoomCentre(out wczfa, out acwzfaCenter);

                                    if ((wczfa > 0) && ((zoomFactor == 0) || (wczfa < zoomFactor)))
                                    {
                                        // make sure the WCZFA is valid and is less than that of the last view
                                        zoomFactor = wczfa;
                                    }

                                    // Only the first host with a matching id is used for each
                                    // view.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            returnArray[0] = zoomFactor;

            return returnArray;
        }
    }
}
