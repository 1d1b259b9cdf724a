/*
 * Shows a layout-selection UI on the WPF application's dispatcher thread for a native caller and
 * turns the user's choice into a result. Execute packs its arguments into a ChangeLayoutArgs and
 * synchronously runs ExecuteUIOnUIThread, which builds and runs the presenter. If a layout was
 * then selected, Execute dispatches ChangeLayoutOnUIThread to apply it. The presenter is shared
 * between these steps through the _presenterLayout field and is cleared at the end. Static helpers
 * preload a presenter asynchronously and look up a sequence's modality code on the dispatcher
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs;


using Valvaren.Hrs.DomainObjects;

internal class ChangeLayout
{
    // ==================================================
    // Data members
    // ==================================================
    private IPresenterLayout _presenterLayout;
    /// <summary>
    /// Set for the duration of Execute. A nested Execute call made while it is set gets back a
    /// not-selected result instead of opening a second UI over the shared presenter field.
    /// </summary>
    private bool _reentraceProtection;

    // ==================================================
    // Constructors
    // ==================================================
    public ChangeLayout() { _reentraceProtection = false; }

    // ==================================================
    // Execute
    // ==================================================
    public unsafe ChangeLayoutResult Execute( IList<Pair<int>> options, HWND__* hWndParent, int x, int y, bool bViewport,
                                               bool stretchToNextEnabled, bool bFloatingDisplayAreaMode, bool bClinicalLayoutsEnabled, 
                                               Guid floatingDisplayAreaGUID, CValvaRenLayoutAndDDropTool* pTool )
    {
        if (!_reentraceProtection)
        {
            _reentraceProtection = true;

            // The native handle is converted to IntPtr so it can travel in the managed argument
            // object. It is not one of the values copied onto the presenter.
            IntPtr parentWnd = (IntPtr)(void*)hWndParent;

            // Invoke blocks until ExecuteUIOnUIThread has returned, so _presenterLayout is
            // assigned before the following lines read it.
            Application.Current.Dispatcher.
                Invoke(DispatcherPriority.Normal,
                       new ExecuteUIDelegate(ExecuteUIOnUIThread),
                       new ChangeLayoutArgs(options, parentWnd, x, y, bViewport,
                                            stretchToNextEnabled, bFloatingDisplayAreaMode,
                                            bClinicalLayoutsEnabled,
                                            floatingDisplayAreaGUID, pTool));

            // Only when the user picked a layout is kop called and the change applied. Otherwise
            // the presenter is only read for its size and stretch state.
            if (_presenterLayout.LayoutSelected)
            {
                Module1.kop(pTool);
                Application.Current.Dispatcher.
                    Invoke(DispatcherPriority.Normal, new ChangeLayoutDelegate(ChangeLayoutOnUIThread));
            }

            Pair<int> lsize = _presenterLayout.LayoutSize;

            ChangeLayoutResult result;

            // Stretch-to-next takes priority over any size, and the result then carries -1 rows
            // and columns. Otherwise a size of First 2, Second 3 gives rows 2, columns 3 and
            // row/column selected.
            if (_presenterLayout.StretchToNextSelected)
                result = new ChangeLayoutResult(true);
            else
                result = new ChangeLayoutResult(lsize.First, lsize.Second);
            
            // Clearing the field before releasing the flag lets the next call start fresh. It also
            // makes a late ChangeLayoutOnUIThread do nothing.
            _presenterLayout = null;
            _reentraceProtection = false;
            return result;
        }
        else
        {
            // A reentrant call reports neither stretch nor a row/column choice, with rows and
            // columns set to -1.
            return new ChangeLayoutResult(false);
        }
    }

    public void ChangeLayoutOnUIThread()
    {
        // Copied to a local so the null check and the call use the same reference even if Execute
        // clears the field in between.
        IPresenterLayout presenterLayout = _presenterLayout;
        if (presenterLayout != null)
            presenterLayout.ChangeLayout();
    }

    public void ExecuteUIOnUIThread(ChangeLayoutArgs options)
    {
        // Runs on the dispatcher thread. Every option except the parent window and the tool
        // pointer is copied onto the presenter before ExecuteUI runs.
        _presenterLayout = UIFactory.Get<IPresenterLayout>();

        Point position = new Point(options._x, options._y);
        _presenterLayout.Position = position;
        _presenterLayout.DefaultLayouts = options._layoutOptions;
        _presenterLayout.ViewportMode = options._bViewport;
        _presenterLayout.StretchToNextEnabled = options._stretchToNextEnabled;
        _presenterLayout.FloatingDisplayAreaMode = options._bFloatingDisplayAreaMode;
        _presenterLayout.FloatingDisplayAreaGuid = options._guidFloatingDisplayArea;
        _presenterLayout.ClinicalLayoutsEnabled = options._bClinicalLayoutsEnabled;

        _presenterLayout.ExecuteUI();
    }

    public static void PreloadUIOnUIThread()
    {
        // Prepares a presenter at position (0,0) outside viewport mode, with no layout options or
        // flags set.
        IPresenterLayout presenterLayout = UIFactory.Get<IPresenterLayout>();

        Point position = new Point(0, 0);
        presenterLayout.Position = position;
        presenterLayout.ViewportMode = false;
        presenterLayout.Preload();
    }

    public static void PreloadUI()
    {
        // BeginInvoke only queues the preload and returns at once, unlike Execute, which waits for
        // the UI.
        Application.Current.Dispatcher.
                BeginInvoke(DispatcherPriority.Normal,
                            new ThreadStart(PreloadUIOnUIThread));
    }

    public static string GetModalityForSeqViewportOnUIThread(Guid seqId)
    {
        // Runs the lookup synchronously on the dispatcher thread and casts the returned object
        // back to string, so a null lookup result stays null.
        return (string)Application.Current.Dispatcher.
            Invoke(DispatcherPriority.Normal, new GetModalityForSeqViewportDelegate(GetModalityForSeqViewport), seqId);
    }

    public static string GetModalityForSeqViewport(Guid seqId)
    {
        // Yields null unless the id maps to a view context in the active study that is an
        // IContextSequence whose sequence has a study with a modality.
        ISequence seq = null;
        IViewContext vc = null;
        string mod = null;
        DisplayProtocolMapper.TryGetViewContextFromActiveStudy(seqId, out vc);
        if (vc != null)
        {
            IContextSequence cseq = vc as IContextSequence;
            if (cseq != null)
            {
                seq = cseq.Sequence.Value;
            }
        }

        if (seq != null && seq.Study != null && seq.Study.Modality != null)
        {
            mod = seq.Study.Modality.Code;
        }

        return mod;
    }

    // ==================================================
    // Nested classes
    // ==================================================
    public class ChangeLayoutArgs
    {
        /// <summary>
        /// Carries Execute's arguments as the single object that Dispatcher.Invoke passes to
        /// ExecuteUIDelegate.
        /// </summary>
        public IntPtr _parentWnd;
        public int _x;
        public int _y;
        public IList<Pair<int>> _layoutOptions;
        public bool _bViewport;
        public bool _stretchToNextEnabled;
        public bool _bFloatingDisplayAreaMode;
        public bool _bClinicalLayoutsEnabled;
        public Guid _guidFloatingDisplayArea;
        public unsafe CValvaRenLayoutAndDDropTool* _pTool;

        public unsafe ChangeLayoutArgs( IList<Pair<int>> layoutOptions, IntPtr parentWnd, int x, int y, bool bViewport,
                                        bool stretchToNextEnabled, bool bFloatingDisplayAreaMode, bool bClinicalLayoutsEnabled,
                                        Guid floatingDisplayAreaGUID, CValvaRenLayoutAndDDropTool* pTool )
        {
            _parentWnd = parentWnd;
            _x = x;
            _y = y;
            _layoutOptions = layoutOptions;
            _bViewport = bViewport;
            _stretchToNextEnabled = stretchToNextEnabled;
            _bFloatingDisplayAreaMode = bFloatingDisplayAreaMode;
            _bClinicalLayoutsEnabled = bClinicalLayoutsEnabled;
            _guidFloatingDisplayArea = floatingDisplayAreaGUID;
            _pTool = pTool;
        }
    }

    public delegate void ChangeLayoutDelegate();

    /// <summary>
    /// Returned to the native caller. At most one of stretch-to-next and row/column selected is
    /// true, because each constructor sets the other one false.
    /// </summary>
    public class ChangeLayoutResult
    {
        // ==================================================
        // Data members
        // ==================================================
        public bool _stretchToNextSelected;
        
        public bool _bRowColumnSelected;
        public int _nRow;
        public int _nColumn;

        // ==================================================
        // Constructors
        // ==================================================
        public ChangeLayoutResult( int nRow, int nColumn )
        {
            _bRowColumnSelected = true;
            _nRow = nRow;
            _nColumn = nColumn;
            _stretchToNextSelected = false;

            // A non-positive dimension, for example 0 rows by 3 columns, marks the row/column
            // choice as not made while keeping the raw numbers.
            if ((_nRow <= 0) || (_nColumn <= 0))
                _bRowColumnSelected = false;
        }

        public ChangeLayoutResult( bool stretchToNextSelected )
        {
            // Rows and columns are -1 here, so a caller cannot mistake them for a real size.
            _bRowColumnSelected = false;
            _nRow = -1;
            _nColumn = -1;
            _stretchToNextSelected = stretchToNextSelected;
        }
    }

    /// <summary>
    /// Signature used to dispatch ExecuteUIOnUIThread with its argument object.
    /// </summary>
    public delegate void ExecuteUIDelegate(ChangeLayoutArgs options);

    public static int STRETCH_TO_NEXT = 100;

    public delegate string GetModalityForSeqViewportDelegate(Guid seqId);
}
