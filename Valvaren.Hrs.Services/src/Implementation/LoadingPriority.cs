namespace Valvaren.Hrs.Services.Implementation {
  using System;
  using Valvaren.Hrs.PresentationModel;

  /// <summary>
  /// What a processor's loading priority is built from: the highest relevance among the view
  /// contexts showing its volume, their study context, and whether the target view is pointed at.
  /// </summary>
  internal sealed class LoadingPriority {
    public LoadingPriority(Relevance relevance, Guid studyContextId, bool isPointedAt) {
      Relevance = relevance;
      StudyContextId = studyContextId;
      IsPointedAt = isPointedAt;
    }

    public Relevance Relevance { get; private set; }

    public Guid StudyContextId { get; private set; }

    public bool IsPointedAt { get; private set; }
  }
}
