using System;
using System.ServiceModel;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Services.Client;
using Valvaren.Hrs.Services.SaveDerivedSeries.Dicom;

namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
  /// <summary>
  /// The DerivedSeries service the volume service saves an MPR series to (023's IDerivedSeries,
  /// endpoint found in the configuration by this type's name): BeginSeriesCapture, one ReceiveImage
  /// per rendered image, then EndSeriesCapture. Each image is saved to the study's derived series
  /// through the domain objects; the study is refreshed once the series is complete.
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession)]
  public class DerivedSeries : IDerivedSeries
  {
    protected static readonly ILog _Log = LogManager.GetLogger(typeof(DerivedSeries));

    protected Payload Payload { get; private set; }

    public virtual void BeginSeriesCapture(Payload payload, int numberOfExpectedImages)
    {
      Payload = payload;
      _Log.InfoFormat("DerivedSeries: capture of {0} images for series {1} begins", numberOfExpectedImages, payload.seriesInstanceUid);
    }

    /// <summary>False tells the volume service to stop sending images (the series then ends canceled).</summary>
    public virtual bool ReceiveImage(int imageNumber, DerivedImageInfo imageInfo)
    {
      using (DerivedImageHelper helper = new DerivedImageHelper())
      {
        return helper.SaveToDerivedSeries(Payload, imageInfo);
      }
    }

    public virtual void EndSeriesCapture(OperationCompletedStatus completedStatus)
    {
      _Log.InfoFormat("DerivedSeries: capture of series {0} ends: {1}", Payload.seriesInstanceUid, completedStatus);
      using (DerivedImageHelper helper = new DerivedImageHelper())
      {
        helper.RefreshStudyForNewDerivedSeries(Payload.studyId);
      }
    }

    /// <summary>
    /// The DICOM image of one rendered image: the series' common attributes (the payload's template)
    /// with this image's UIDs, numbers, pixel and plane modules, window/level and rescale.
    /// </summary>
    internal static byte[] CreateDicom(Payload payload, int imageNumber, DerivedImageInfo info)
    {
      using (DicomCreator creator = new DicomCreator(payload.CommonAttributes))
      {
        creator.ImageInstanceUid = payload.seriesInstanceUid + "." + imageNumber;
        creator.SeriesInstanceUid = payload.seriesInstanceUid;
        creator.SeriesNumber = payload.seriesNumber;
        creator.ImageNumber = imageNumber;
        creator.SamplesPerPixel = (ushort)info.SamplesPerPixel;
        creator.PhotometricInterpretation = info.PhotometricInterpretation == PhotometricInterpretation.Monochrome1 ? RenterixDicom.diimg_photointerp_e.diimg_MONOCHROME1
                                          : info.PhotometricInterpretation == PhotometricInterpretation.Rgb ? RenterixDicom.diimg_photointerp_e.diimg_RGB
                                          : RenterixDicom.diimg_photointerp_e.diimg_MONOCHROME2;
        creator.Rows = (ushort)info.Rows;
        creator.Columns = (ushort)info.Columns;
        creator.BitsAllocated = (ushort)info.BitsAllocated;
        creator.BitsStored = (ushort)info.BitsUsed;
        creator.HighBit = (ushort)info.HighBit;
        RenterixDicom.diimg_pixelrep_e pixelRepresentation = info.PixelRepresentation == PixelRepresentation.Signed ? RenterixDicom.diimg_pixelrep_e.DCM_PIXELTWOSCOMPLEMENT : RenterixDicom.diimg_pixelrep_e.DCM_PIXELUNSIGNED;
        creator.PixelRepresentation = pixelRepresentation;
        if (info.SamplesPerPixel > 1)
        {
          creator.PlanarConfiguration = info.PlanarConfiguration == PlanarConfiguration.Planar ? RenterixDicom.diimg_planarconfig_e.diimg_COLORBYPLANE : RenterixDicom.diimg_planarconfig_e.diimg_COLORBYPIXEL;
        }
        creator.PixelData = info.PixelData;
        creator.PixelSpacing = info.PixelSpacing;
        creator.ImageOrientation = new ImageOrientation(info.RowImageOrientation, info.ColumnImageOrientation);
        creator.ImagePosition = info.ImagePositionPatient;
        creator.SliceThickness = info.SliceThickness;
        creator.FrameOfReferenceUid = info.FORId;
        creator.PixelPadding = new PixelPadding((short)info.PixelPadding, pixelRepresentation);
        creator.WindowLevel = info.WindowLevel;
        creator.WindowWidth = info.WindowWidth;
        if (info.HasSlopeIntercept)
        {
          creator.SlopeIntercept = new SlopeIntercept(info.Slope, info.Intercept);
        }
        creator.HasBurnedInAnnotation = info.BurnedInAnnotations;
        if (info.ProjectionMode != null)
        {
          creator.ProjectionMode = info.ProjectionMode;
        }
        if (payload.seriesDescription != null)
        {
          creator.DerivationDescription = payload.seriesDescription;
        }
        creator.IsVolumeCompleted = info.IsVolumeComplete;
        creator.CreationDateTime = DateTime.Now;
        creator.CompressJpegLossless();
        return creator.ToByteArray();
      }
    }
  }

  /// <summary>
  /// The DerivedSeries service of web sessions: each image is made into DICOM here and sent to the
  /// uploader process through the series' SeriesUploadManager (registered before the capture starts).
  /// </summary>
  public class DerivedSeriesForHrsd : DerivedSeries
  {
    private SeriesUploadManager _series;
    private bool _failed;

    public override void BeginSeriesCapture(Payload payload, int numberOfExpectedImages)
    {
      base.BeginSeriesCapture(payload, numberOfExpectedImages);
      _series = UploadManager.Instance().Find(payload.seriesInstanceUid);
      if (_series != null)
      {
        _series.Begin(numberOfExpectedImages);
      }
    }

    public override bool ReceiveImage(int imageNumber, DerivedImageInfo imageInfo)
    {
      if (_series == null || _series.CancelRequested)
      {
        return false;
      }
      try
      {
        _series.Upload(imageNumber, CreateDicom(Payload, imageNumber, imageInfo));
        return true;
      }
      catch (Exception exception)
      {
        if (!(exception is DicomException || exception is CommunicationException || exception is TimeoutException))
        {
          throw;
        }
        _Log.Error(exception.ToString(1));
        _failed = true;
        return false;
      }
    }

    public override void EndSeriesCapture(OperationCompletedStatus completedStatus)
    {
      _Log.InfoFormat("DerivedSeriesForHrsd: capture of series {0} ends: {1}", Payload.seriesInstanceUid, completedStatus);
      if (_series != null)
      {
        _series.End(_failed ? OperationCompletedStatus.Failed : completedStatus);
      }
    }
  }
}
