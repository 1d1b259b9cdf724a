using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Presenter of the advanced MPR construction window. Step 0 asks whether to keep or clear the
    /// screens; step 1 shows the sockets of a new MPR group, into which a sequence thumbnail is
    /// dropped; step 2 shows the plugged views, which the user drags onto the screens.
    /// </summary>
    public class AdvancedMprConstruction : IPresenterAdvancedMprConstruction, INotifyPropertyChanged
    {
        private static AdvancedMprConstruction _active;

        private readonly IViewAdvancedMprConstruction _view;
        private readonly ObservableCollection<SocketInfo> _sockets = new ObservableCollection<SocketInfo>();
        private IViewContextSocketGroup _socketGroup;
        private int _step;

        public AdvancedMprConstruction(IViewAdvancedMprConstruction view)
        {
            if (view == null) { throw new ArgumentNullException("view"); }
            _view = view;
        }

        /// <summary>True while a construction window is open, so a second one is not started.</summary>
        public static bool IsActive
        {
            get { return _active != null; }
        }

        public IClinicalLogic ClinicalLogic { get; set; }

        public int Step
        {
            get { return _step; }
            private set
            {
                _step = value;
                OnPropertyChanged("Step");
                _view.UpdateUI();
            }
        }

        /// <summary>The sockets of the MPR group being built.</summary>
        public ObservableCollection<SocketInfo> Sockets
        {
            get { return _sockets; }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void Execute()
        {
            _active = this;
            _view.Terminated += (s, e) => _active = null;
            _view.Initialize(this);
            _view.Execute();
        }

        public bool CanAddMprGroup()
        {
            return ClinicalLogic is ISocketGroupFactory;
        }

        /// <summary>Builds a new MPR group of the clinical logic and shows its empty sockets.</summary>
        public void AddMprGroup()
        {
            var factory = ClinicalLogic as ISocketGroupFactory;
            if (factory == null)
            {
                return;
            }
            _socketGroup = factory.CreateSocketGroup(ModalityViewTypes.GetViewTypesForModality(Modalities.CTMRStudyModalities.First()));
            _sockets.Clear();
            foreach (var socket in _socketGroup.Sockets)
            {
                _sockets.Add(new SocketInfo(socket));
            }
            Step = 1;
        }

        /// <summary>A thumbnail may be dropped while the group's sockets are still empty.</summary>
        public bool IsDropTargetValid()
        {
            return Step == 1 && _socketGroup != null;
        }

        /// <summary>
        /// Plugs a new view of the dropped sequence into every socket of the group; the views are
        /// then ready to be dragged onto the screens.
        /// </summary>
        public void PerformDrop(long studyId, Guid seqId, string seqDescription)
        {
            if (!IsDropTargetValid())
            {
                return;
            }
            var sequence = Study.FromId(studyId).Sequences.FirstOrDefault(s => s.Id == seqId);
            if (sequence == null)
            {
                return;
            }
            foreach (var socket in _socketGroup.Sockets)
            {
                var viewContext = ViewContextCreator.Create(socket.ContextType);
                var contextSequence = viewContext as IContextSequence;
                if (contextSequence != null)
                {
                    contextSequence.Sequence.Value = sequence;
                }
                ViewContextSocketPlugger.FromSocket(socket).Plug(viewContext);
            }
            foreach (var socketInfo in _sockets)
            {
                socketInfo.SequenceDescription = seqDescription;
            }
            Step = 2;
        }

        /// <summary>A socket can be dragged out when it holds a view not yet shown on a screen.</summary>
        public static bool CanDrag(SocketInfo socketInfo)
        {
            return socketInfo != null && socketInfo.ViewContextPluggedIn && !socketInfo.OnDisplayArea;
        }

        /// <summary>Whether the cursor is over a screen (display area) a view can be dropped on.</summary>
        public static bool DragFeedbackHandler()
        {
            DisplayArea displayArea;
            return TryGetDisplayAreaAtCursor(out displayArea);
        }

        /// <summary>Shows the socket's view on the screen under the cursor.</summary>
        public static void PerformDropHandler(IViewContextSocket socket)
        {
            DisplayArea displayArea;
            if (socket != null && socket.ViewContext != null && TryGetDisplayAreaAtCursor(out displayArea))
            {
                displayArea.ViewContexts.Add(socket.ViewContext);
            }
        }

        /// <summary>
        /// Empties the screen at the given position, or every screen of the active study when
        /// clearAll is set, before a new group is built.
        /// </summary>
        public static void ClearScreens(Point screenPos, bool clearAll)
        {
            var studyContext = Root.GetRoot().ActiveStudyContext;
            if (studyContext == null || studyContext.DisplayProtocol == null)
            {
                return;
            }
            if (clearAll)
            {
                foreach (var displayArea in studyContext.DisplayProtocol.Stages.SelectMany(stage => stage.DisplayAreas))
                {
                    displayArea.ViewContexts.Clear();
                }
            }
            else
            {
                // The area found is the one a scan of the stages' display areas would meet.
                DisplayArea current;
                if (TryGetDisplayAreaAt(screenPos, out current))
                {
                    current.ViewContexts.Clear();
                }
            }
        }

        private static bool TryGetDisplayAreaAtCursor(out DisplayArea displayArea)
        {
            var cursor = System.Windows.Forms.Control.MousePosition;
            return TryGetDisplayAreaAt(new Point(cursor.X, cursor.Y), out displayArea);
        }

        /// <summary>
        /// The display area of the active study (under its stages' display areas) at the given
        /// screen point, if there is one.
        /// </summary>
        private static bool TryGetDisplayAreaAt(Point screenPos, out DisplayArea displayArea)
        {
            displayArea = null;
            Guid displayAreaId;
            return UIHelpers.TryGetDisplayAreaGuidFromPoint(screenPos, out displayAreaId)
                && DisplayProtocolMapper.TryGetDisplayAreaFromActiveStudy(displayAreaId, out displayArea);
        }

        private void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
