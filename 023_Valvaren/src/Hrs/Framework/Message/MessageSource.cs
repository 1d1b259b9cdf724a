/*
 * Describes the sender of a message: a view context, a display protocol context or a socket group.
 * It records the sender's Id, runtime type, view link, frame of reference and view type. Equality
 * and hashing use only the Id, so sources with the same Id are equal even when other fields
 * differ. CreateMessageSourceGenerator returns a factory that builds a new source from a held view
 * context each time it is called.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Message {
  public class MessageSource : IEquatable<MessageSource> {

    #region public::Constructor

    public MessageSource(IViewContext viewContext, ViewType viewType)
      : this(viewContext.Id, viewContext.GetType(), viewContext.ViewLinkId, GetFrameOfReferenceId(viewContext), viewType) {
    }

    public MessageSource(IDisplayProtocolContext displayProtocolContext, string frameOfReferenceId)
      : this(displayProtocolContext.Id, displayProtocolContext.GetType(), null, frameOfReferenceId, null) {
    }

    /// <summary>
    /// Each call makes a new ViewLinkId with a fresh Guid and zero. Two sources built from the same
    /// context therefore get different view links, yet they still compare equal by Id.
    /// </summary>
    public MessageSource(IDisplayProtocolContext displayProtocolContext, string frameOfReferenceId, Guid clinicalLogicId)
      : this(displayProtocolContext.Id, displayProtocolContext.GetType(), new ViewLinkId(clinicalLogicId, Guid.NewGuid(), 0), frameOfReferenceId, null) {
    }

    /// <summary>
    /// A socket group source has no view link, frame of reference or view type.
    /// </summary>
    public MessageSource(IViewContextSocketGroup socketGroup)
      : this(socketGroup.Id, socketGroup.GetType(), null, null, null) {
    }

    protected MessageSource(Guid id, Type type, ViewLinkId viewLinkId, string frameOfReferenceId, ViewType viewType) {
      _id = id;
      _type = type;
      _viewLinkId = viewLinkId;
      _frameOfReferenceId = frameOfReferenceId;
      _viewType = viewType;
    }

    #endregion

    #region public::Method<MessageSource>:CreateMessageSourceGenerator

    /// <summary>
    /// The Id is captured before wrapping, so the exception can still name the context after
    /// RefersTo returns null. The returned function calls createMessageSource again on each call.
    /// </summary>
    public static Func<MessageSource> CreateMessageSourceGenerator<TViewContext>(TViewContext viewContext, Func<TViewContext, MessageSource> createMessageSource) where TViewContext : class, IViewContext {
      Guid viewContextId = viewContext.Id;
      Reference<TViewContext> weakViewContextReference = new Reference<TViewContext>(viewContext);

      return () => {
        TViewContext tViewContext = weakViewContextReference.RefersTo;
        if(tViewContext == null) {
          throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "View context ({0}) has been garbage collected.", viewContextId));
        }
        return createMessageSource(tViewContext);
      };
    }

    #endregion

    #region ::Equality Members

    public override bool Equals(object obj) {
      MessageSource other = obj as MessageSource;
      if(other == null) {
        return false;
      }
      return Equals(other);
    }

    public bool Equals(MessageSource other) {
      if(object.ReferenceEquals(other, null)) {
        return false;
      }
      return other._id.Equals(_id);
    }

    public override int GetHashCode() {
      unchecked {
        // The hash depends only on _id, which matches Equals. Unchecked arithmetic lets large
        // products wrap around instead of throwing. For example, an Id hash of 2 gives 13 + 34 =
        // 47.
        return 13 + 17 * _id.GetHashCode();
      }
    }

    /// <summary>
    /// Two nulls are equal, and exactly one null is unequal. Otherwise the result comes from the Id
    /// comparison in Equals.
    /// </summary>
    public static bool operator ==(MessageSource first, MessageSource second) {
      if(object.ReferenceEquals(first, null) && object.ReferenceEquals(second, null)) {
        return true;
      }
      if(object.ReferenceEquals(first, null) || object.ReferenceEquals(second, null)) {
        return false;
      }
      return first.Equals(second);
    }

    public static bool operator !=(MessageSource first, MessageSource second) {
      return !(first == second);
    }

    #endregion

    #region .Properties

    readonly Guid _id;
    readonly Type _type;
    readonly ViewLinkId _viewLinkId;
    readonly string _frameOfReferenceId;
    readonly ViewType _viewType;

    #region public::Guid<MessageSource>:Id

    public Guid Id {
      get { return _id; }
    }

    #endregion

    #region public::Type<MessageSource>:ContextType

    public Type ContextType {
      get { return _type; }
    }

    #endregion

    #region public::ViewLinkId<MessageSource>:ViewLinkId

    public ViewLinkId ViewLinkId {
      get { return _viewLinkId; }
    }

    #endregion

    #region public::string<MessageSource>:FrameOfReferenceId

    public string FrameOfReferenceId {
      get { return _frameOfReferenceId; }
    }

    #endregion

    #region public::ViewType<MessageSource>:ViewType

    public ViewType ViewType {
      get { return _viewType; }
    }

    #endregion

    #endregion

    #region private::Method<string>:GetFrameOfReferenceId

    /// <summary>
    /// Returns the frame of reference ID only when the context implements IContextCommon and its
    /// Volume3d.Value is non-null. Otherwise it returns null.
    /// </summary>
    private static string GetFrameOfReferenceId(IViewContext viewContext) {
      var viewHolder = viewContext as IContextCommon;
      if(viewHolder != null) {
        var volume = viewHolder.Volume3d.Value;
        if(volume != null) {
          return volume.FrameOfReference.ID;
        }
      }
      return null;
    }

    #endregion

  }

}
