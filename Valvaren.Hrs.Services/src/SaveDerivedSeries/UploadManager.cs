using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using log4net;
using Valvaren.Hmi.Uploader.Contracts;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Action = System.Action;

namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  /// <summary>
  /// The derived series a web session is saving, by study: each series' images go to the uploader
  /// process as the volume service renders them. The dialogs show and cancel them from here.
  /// </summary>
  public sealed class UploadManager
  {
    private static readonly UploadManager _instance = new UploadManager();

    private UploadManager()
    {
      StudyUploadManagers = new ObservableCollection<StudyUploadManager>();
    }

    public static UploadManager Instance()
    {
      return _instance;
    }

    public ObservableCollection<StudyUploadManager> StudyUploadManagers { get; private set; }

    /// <summary>The web session's identity, sent to the uploader when a series connects.</summary>
    public ClientSessionInfo SessionInfo { get; set; }

    /// <summary>Raised when a series ends with errors.</summary>
    public event Action UploadFailure;

    /// <summary>Registers the series a payload starts, under its study.</summary>
    public void AddUploadManager(Payload payload, IVolume3d volume)
    {
      lock (StudyUploadManagers)
      {
        StudyUploadManager study = StudyUploadManagers.FirstOrDefault(s => s.StudyId == payload.studyId);
        if (study == null)
        {
          study = new StudyUploadManager((int)payload.studyId);
          StudyUploadManagers.Add(study);
        }
        study.SeriesUploadManagers.Add(new SeriesUploadManager(payload.seriesInstanceUid, payload.seriesDescription, study));
      }
    }

    /// <summary>The registered series of the given instance UID, or null.</summary>
    internal SeriesUploadManager Find(string seriesInstanceUid)
    {
      lock (StudyUploadManagers)
      {
        return StudyUploadManagers.SelectMany(s => s.SeriesUploadManagers).FirstOrDefault(s => s.SeriesInstanceUid == seriesInstanceUid);
      }
    }

    public void StartCancel()
    {
      foreach (StudyUploadManager study in StudyUploadManagers.ToList())
      {
        study.StartCancel();
      }
    }

    internal void OnUploadFailure()
    {
      UploadFailure.RaiseEvent();
    }
  }

  /// <summary>The derived series being saved for one study.</summary>
  public sealed class StudyUploadManager
  {
    internal StudyUploadManager(int studyId)
    {
      StudyId = studyId;
      SeriesUploadManagers = new ObservableCollection<SeriesUploadManager>();
    }

    public int StudyId { get; private set; }

    public ObservableCollection<SeriesUploadManager> SeriesUploadManagers { get; private set; }

    public bool HasJobInProgress
    {
      get { return SeriesUploadManagers.ToList().Any(s => !s.UploadState.IsFinished()); }
    }

    /// <summary>Raised when the last unfinished series of the study finishes.</summary>
    public event Action AllJobsCompleted;

    public void StartCancel()
    {
      foreach (SeriesUploadManager series in SeriesUploadManagers.ToList())
      {
        series.StartCancel();
      }
    }

    internal void OnJobFinished()
    {
      if (!HasJobInProgress)
      {
        AllJobsCompleted.RaiseEvent();
      }
    }
  }

  /// <summary>One derived series on its way to the uploader: its state and progress.</summary>
  public sealed class SeriesUploadManager : INotifyPropertyChanged
  {
    private static readonly ILog _Log = LogManager.GetLogger(typeof(SeriesUploadManager));

    private readonly StudyUploadManager _study;
    private ChannelFactory<IUploader> _factory;
    private IUploader _uploader;
    private JobState _uploadState = JobState.Pending;
    private int _imagesExpected;
    private int _imagesUploaded;
    private bool _cancelRequested;

    internal SeriesUploadManager(string seriesInstanceUid, string seriesDescription, StudyUploadManager study)
    {
      SeriesInstanceUid = seriesInstanceUid;
      SeriesDescription = seriesDescription;
      _study = study;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string SeriesInstanceUid { get; private set; }

    public string SeriesDescription { get; private set; }

    /// <summary>Set while a close-study, sweep or exit dialog asks about this series.</summary>
    public bool IsCloseStudyCandidate { get; set; }

    public JobState UploadState
    {
      get { return _uploadState; }
      private set { _uploadState = value; OnPropertyChanged("UploadState"); }
    }

    public int ImagesUploaded
    {
      get { return _imagesUploaded; }
    }

    /// <summary>Percentage of the expected images uploaded.</summary>
    public int Progress
    {
      get { return _imagesExpected == 0 ? 0 : (100 * _imagesUploaded) / _imagesExpected; }
    }

    /// <summary>Asks the series to stop: the next image it receives ends it as canceled.</summary>
    public void StartCancel()
    {
      _cancelRequested = true;
    }

    internal bool CancelRequested
    {
      get { return _cancelRequested; }
    }

    internal void Begin(int numberOfExpectedImages)
    {
      _imagesExpected = numberOfExpectedImages;
      _factory = new ChannelFactory<IUploader>(UploaderUtils.MakeBinding(), new EndpointAddress(UploaderUtils.Uri));
      _uploader = _factory.CreateChannel();
      _uploader.Connect(UploadManager.Instance().SessionInfo ?? new ClientSessionInfo());
      UploadState = JobState.InProgress;
    }

    internal void Upload(int imageNumber, byte[] dicom)
    {
      _uploader.UploadImage(_study.StudyId, SeriesInstanceUid, imageNumber, dicom);
      _imagesUploaded++;
      OnPropertyChanged("ImagesUploaded");
      OnPropertyChanged("Progress");
    }

    /// <summary>Ends the series with the outcome of the capture; a failure is reported to the dialogs.</summary>
    internal void End(OperationCompletedStatus status)
    {
      try
      {
        if (_uploader != null)
        {
          _uploader.EndSeries(_study.StudyId, SeriesInstanceUid, status != OperationCompletedStatus.Success);
        }
      }
      catch (CommunicationException exception)
      {
        _Log.Warn("SeriesUploadManager: the uploader did not take the end of the series", exception);
        status = OperationCompletedStatus.Failed;
      }
      finally
      {
        if (_factory != null)
        {
          _factory.Abort();
          _factory = null;
          _uploader = null;
        }
      }
      UploadState = status == OperationCompletedStatus.Success ? JobState.CompletedSuccessfully
                  : status == OperationCompletedStatus.Canceled ? JobState.Canceled
                  : JobState.CompletedWithErrors;
      if (UploadState == JobState.CompletedWithErrors)
      {
        UploadManager.Instance().OnUploadFailure();
      }
      _study.OnJobFinished();
    }

    private void OnPropertyChanged(string propertyName)
    {
      PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
