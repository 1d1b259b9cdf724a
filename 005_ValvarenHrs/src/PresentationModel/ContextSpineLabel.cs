using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using log4net;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Services;
using Valvaren.Hrs.PresentationModel;

using Application = System.Windows.Application;

namespace Valvaren.Hrs.PresentationModel
{
	/// <summary>
	/// This class stores the Spine Labeling status at Context level
	/// </summary>
	[DataContract(Name = "ContextSpineLabel",
	   Namespace = "http://schemas.imaging.example/Valvaren.Hrs/2009/08")]
	[KnownType("GetKnownTypes")]
	public class ContextSpineLabel : IContextSpineLabel, IExtensibleDataObject
	{
		/// <summary>
		/// This default values for spine label.
		/// </summary>
		private ContextSpineLabelDefaultValues _contextSpineLabelDefaults = new ContextSpineLabelDefaultValues();
		/// <summary>
		/// This field holds the vertebra label of the context.
		/// </summary>
		[DataMember(Name = "VertebraLabel")]
		private IPrimaryState<VertebraLabel?> _vertebraLabel = new PrimaryState<VertebraLabel?>();
		/// <summary>
		/// This field holds the vertebra label direction of the context.
		/// </summary>
		[DataMember(Name = "VertebraDirection")]
		private IPrimaryState<SpineLabelDirection> _vertebraDirection = new PrimaryState<SpineLabelDirection>();

		/// <summary>
		/// This field holds the vertebra label direction set by user.
		/// </summary>
		[DataMember(Name = "VertebraUserDirection")]
		private IPrimaryState<SpineLabelDirection> _vertebraUserDirection = new PrimaryState<SpineLabelDirection>();

		/// <summary>
		/// This field holds the flag for detecting whether user direction for vertebra label is set or not.
		/// </summary>
		[DataMember(Name = "HasVertebraUserDirection")]
		private IPrimaryState<bool> _hasVertebraUserDirection = new PrimaryState<bool>();
		/// <summary>
		/// This field holds the disc label of the context.
		/// </summary>
		[DataMember(Name = "DiscLabel")]
		private IPrimaryState<DiscLabel?> _discLabel = new PrimaryState<DiscLabel?>();
		/// <summary>
		/// This field holds the disc label direction of the context.
		/// </summary>
		[DataMember(Name = "DiscDirection")]
		private IPrimaryState<SpineLabelDirection> _discDirection = new PrimaryState<SpineLabelDirection>();

		/// <summary>
		/// This field holds the disc label direction set by user.
		/// </summary>
		[DataMember(Name = "DiscUserDirection")]
		private IPrimaryState<SpineLabelDirection> _discUserDirection = new PrimaryState<SpineLabelDirection>();

		/// <summary>
		/// This field holds the flag for detecting whether user direction for disc label is set or not.
		/// </summary>
		[DataMember(Name = "HasDiscUserDirection")]
		private IPrimaryState<bool> _hasDiscUserDirection = new PrimaryState<bool>();

		/// <summary>
		/// Logger for this class.
		/// </summary>
		private ILog _logger = LogManager.GetLogger(typeof(ContextSpineLabel));

		/// <summary>
		/// This field holds the label direction of the context.
		/// </summary>
		[DataMember(Name = "SpineLabelDirection")]
		private IPrimaryState<SpineLabelDirection> _labelDirection = new PrimaryState<SpineLabelDirection>();

		/// <summary>
		/// Initializes a new instance of the ContextLabel class.
		/// </summary>
		public ContextSpineLabel()
		{
			_vertebraLabel.Value = null;
			_vertebraDirection.Value = SpineLabelDirection.HeadToFoot;
			_vertebraUserDirection.Value = SpineLabelDirection.HeadToFoot;
			_hasVertebraUserDirection.Value = false;
			_discLabel.Value = null;
			_discDirection.Value = SpineLabelDirection.HeadToFoot;
			_discUserDirection.Value = SpineLabelDirection.HeadToFoot;
			_hasDiscUserDirection.Value = false;
			_labelDirection.Value = SpineLabelDirection.HeadToFoot;

		}

		/// <summary>
		/// Initializes a new instance of ContextSpineLabel 
		/// and sets Spine label details from source an copies the propertirs of passed conntextSpineLabel.
		/// </summary>
		/// <param name="contextSpineLabel">
		/// <see cref="IContextSpineLabel"/>
		/// </param>
		public ContextSpineLabel(IContextSpineLabel contextSpineLabel)
		{
			_vertebraLabel.Value = contextSpineLabel.VertebraLabel.Value;
			_vertebraDirection.Value = contextSpineLabel.VertebraDirection.Value;
			_vertebraUserDirection.Value = contextSpineLabel.VertebraUserDirection.Value;
			_hasVertebraUserDirection.Value = contextSpineLabel.HasVertebraUserDirection.Value;
			_discLabel.Value = contextSpineLabel.DiscLabel.Value;
			_discDirection.Value = contextSpineLabel.DiscDirection.Value;
			_discUserDirection.Value = contextSpineLabel.DiscUserDirection.Value;
			_hasDiscUserDirection.Value = contextSpineLabel.HasDiscUserDirection.Value;
			// Copying from another instance does not copy its Direction; it always starts at
			// HeadToFoot.
			_labelDirection.Value = SpineLabelDirection.HeadToFoot;
		}

		/// <summary>
		/// Initializes a new instance of ContextSpineLabel 
		/// and sets Spine label details from source an copies the propertirs of passed conntextSpineLabel.
		/// </summary>
		/// <param name="vertebraLabel">vertebra label</param>
		/// <param name="vertebraDirection">direction of vertebra labeling</param>
		/// <param name="vertebraUserDirection">
		/// vertebra direction label which is set by user auto/manual
		/// </param>
		/// <param name="hasVertebraUserDirection">flag which detect vertebra user direction is set or not</param>
		/// <param name="discLabel">disc label</param>
		/// <param name="discDirection">direction of disc labeling</param>
		/// <param name="discUserDirection">Disc direction label which is set by user auto/manual</param>
		/// <param name="hasDiscUserDirection">flag which detect disc user direction is set or not</param>
		public ContextSpineLabel(VertebraLabel vertebraLabel,
			SpineLabelDirection vertebraDirection,
			SpineLabelDirection vertebraUserDirection,
			bool hasVertebraUserDirection,
			DiscLabel discLabel,
			SpineLabelDirection discDirection,
			SpineLabelDirection discUserDirection,
			bool hasDiscUserDirection)
		{
			// This constructor leaves Direction at the value its state object starts with. Only
			// the other constructors set it explicitly.
			_vertebraLabel.Value = vertebraLabel;
			_vertebraDirection.Value = vertebraDirection;
			_vertebraUserDirection.Value = vertebraUserDirection;
			_hasVertebraUserDirection.Value = hasVertebraUserDirection;
			_discLabel.Value = discLabel;
			_discDirection.Value = discDirection;
			_discUserDirection.Value = discUserDirection;
			_hasDiscUserDirection.Value = hasDiscUserDirection;
		}

		/// <summary>
		/// This property gets or sets the DiscLabel of the context.
		/// </summary>
		public IPrimaryState<DiscLabel?> DiscLabel
		{
			get
			{
				return _discLabel;
			}
		}

		/// <summary>
		/// This property gets or sets the VertebraLabel of the context.
		/// </summary>
		public IPrimaryState<VertebraLabel?> VertebraLabel
		{
			get
			{
				return _vertebraLabel;
			}
		}

		/// <summary>
		/// Gets vertebralUserDirection.
		/// </summary>
		public IPrimaryState<SpineLabelDirection> VertebraUserDirection
		{
			get
			{
				return _vertebraUserDirection;
			}
		}

		/// <summary>
		/// Gets flag which detect vertebra direction is set by user or not.
		/// </summary>
		public IPrimaryState<bool> HasVertebraUserDirection
		{
			get
			{
				return _hasVertebraUserDirection;
			}
		}

		/// <summary>
		/// This property gets or sets the VertebraLabel direction of the context.
		/// </summary>
		public IPrimaryState<SpineLabelDirection> VertebraDirection
		{
			get
			{
				return _vertebraDirection;
			}
		}

		/// <summary>
		/// This property gets or sets the DiscLabel direction of the context.
		/// </summary>
		public IPrimaryState<SpineLabelDirection> DiscDirection
		{
			get
			{
				return _discDirection;
			}
		}

		/// <summary>
		/// Gets discUserDirection.
		/// </summary>
		public IPrimaryState<SpineLabelDirection> DiscUserDirection
		{
			get
			{
				return _discUserDirection;
			}
		}

		/// <summary>
		/// Gets flag which detect disc direction is set by user or not.
		/// </summary>
		public IPrimaryState<bool> HasDiscUserDirection
		{
			get
			{
				return _hasDiscUserDirection;
			}
		}

		/// <summary>
		/// This Property gets the Spine Label Default values at Context level
		/// </summary>
		public IContextSpineLabelDefaultValues ContextSpineLabelDefaults
		{
			get
			{
				return _contextSpineLabelDefaults;
			}
		}

		/// <summary>
		/// This property gets the view context which will be containing this context spine label
		/// </summary>
		public Guid ViewContextId { get; set; }

		#region IExtensibleDataObject Members
		/// <summary>
		/// Added to support data contract versioning for serialize and deserialize.
		/// </summary>
		private ExtensionDataObject _extensionDataObject;
		/// <summary>
		/// Gets and sets the extension data for serialization.
		/// </summary>
		/// <returns>
		/// Extension data for serialization <see cref="ExtensionDataObject"/>.
		/// </returns>
		public ExtensionDataObject ExtensionData
		{
			get { return _extensionDataObject; }
			set { _extensionDataObject = value; }
		}

		/// <summary>
		/// This field holds the label direction of the context.
		/// </summary>
		public IPrimaryState<SpineLabelDirection> Direction
		{
			get { return _labelDirection; }
		}
		#endregion

		/// <summary>
		/// This method set Next Vertebrae Label.
		/// </summary>
		/// <returns><see cref="VertebraLabel"/></returns>
		public VertebraLabel? NextVertebraLabel()
		{
			IViewContext viewContext = null;
			DisplayProtocolMapper.TryGetViewContextFromActiveStudy(ViewContextId, out viewContext);

			IViewContextMpr viewContextMpr = viewContext as IViewContextMpr;
			//if the context clicked was not an MPR context or if the selected context has no volume on it exit
			if (viewContextMpr == null || viewContextMpr.Volume3d == null || viewContextMpr.Volume3d.Value == null)
			{
				return null;
			}

			Root root = Root.GetRoot();
			if (root == null || root.ActiveStudyContext == null)
			{
				return null;
			}

			VertebraLabel? label = _vertebraLabel.Value;
			SpineLabelDirection? autoLabelDirection = null;

			try
			{
				// A study-level override direction outranks the direction this view last
				// remembered. Only when neither exists does a later branch fill the direction in
				// from defaults or stored settings.
				if (root.ActiveStudyContext.OverrideVertebraDirection != null)
				{
					autoLabelDirection = root.ActiveStudyContext.OverrideVertebraDirection;
				}
				else if (_hasVertebraUserDirection.Value)
				{
					autoLabelDirection = _vertebraUserDirection.Value;
				}

				// Update next vertebrae label
				if (root.ActiveStudyContext.VertebraOverrideFlag)
				{
					root.ActiveStudyContext.VertebraOverrideFlag = false;
					label = root.ActiveStudyContext.OverrideVertebraLabel;

					if(autoLabelDirection == null)
					{
						// With an override label but no direction, the direction comes from the
						// reset or no-reset settings, or from the default region when the study
						// has no vertebra label yet.
						autoLabelDirection = GetDirectionForOverrideVertebra();

						if (autoLabelDirection == null)
						{
							throw new InvalidOperationException("Case 1 - Vertebra Direction null");
						}
					}
				}
				else if (!root.ActiveStudyContext.ContextHasVertebraLabel)
				{
					VertebraLabel vertebra;
					SpineLabelDirection direction;
					GetDefaultVertebraLabelAndDirection(out vertebra, out direction);
					label = vertebra;
					if (autoLabelDirection == null)
					{
						autoLabelDirection = direction;
					}
				}
				else if (!_vertebraLabel.Value.HasValue)
				{
					if (_contextSpineLabelDefaults.VertebraResetLabelOnViewportChange.Value)
					{
						label = _contextSpineLabelDefaults.VertebraNextLabelForReset.Value;

						if (autoLabelDirection == null)
						{
							autoLabelDirection = _contextSpineLabelDefaults.VertebraDirectionForReset.Value;
						}
					}
					else
					{
						label = GetVertebraLabelForNoReset();

						if (autoLabelDirection == null)
						{
							autoLabelDirection = GetVertebraDirectionForNoReset();
						}
					}
				}
				else
				{
					if(autoLabelDirection == null)
					{
						// When stepping from an existing label a direction is required. The user
						// direction is set by every earlier successful call, so reaching this
						// point without one means this view's state was never filled in.
						throw new InvalidOperationException("Case 5-Direction null");
					}
					
					label = NextInOrderVertebraLabel(label, autoLabelDirection.Value, _contextSpineLabelDefaults.DoCycleLabels.Value);
				}

				// Persist next vertebrae label and direction
				if (!root.ActiveStudyContext.ContextHasVertebraLabel)
				{
					if(label != null)
					{
						SetVertebraLabelForReset(label.Value);
					}
					SetVertebraDirectionForReset(autoLabelDirection.Value);
				}

				// The override is cleared on every successful call, so it applies to exactly one
				// label placement.
				root.ActiveStudyContext.OverrideVertebraDirection = null;
				root.ActiveStudyContext.VertebraOverrideFlag = false;
				root.ActiveStudyContext.ContextHasVertebraLabel = true;
				SetVertebraDirectionForNoReset(autoLabelDirection.Value);

				// The no-reset setting always stores the label after the one just placed, with
				// cycling forced on. A view that resumes therefore continues the sequence instead
				// of repeating the label.
				VertebraLabel nextInOderVertebraLabel;
				if (label == null)
				{
					// This branch is only reached when no new label was produced. Stepping from a
					// null current label falls back to C1 or S1, so Value does not throw there.
					nextInOderVertebraLabel = NextInOrderVertebraLabel(_vertebraLabel.Value, autoLabelDirection.Value, true).Value;
				}
				else
				{
					nextInOderVertebraLabel = NextInOrderVertebraLabel(label, autoLabelDirection.Value, true).Value;
				}
				SetVertebraLabelForNoReset(nextInOderVertebraLabel);

				_vertebraDirection.Value = autoLabelDirection.Value;

				//this value will be set everytime irrespectiveof whether its set first time or not because there might be a chance that user might change the 
				//direction manually and hence such situation has to be taken care of
				_vertebraUserDirection.Value = autoLabelDirection.Value;
				_hasVertebraUserDirection.Value = true;

				// A null result, such as the end of the column without cycling, leaves the current
				// label unchanged but still updates direction and shared state.
				if (label != null)
				{
					_vertebraLabel.Value = label;
				}
				// The label is pushed to coplanar views on the same volume, so they all continue
				// from the same place.
				UpdateOtherSpineLabels(SpineLabelType.Vertebra);
			}
			catch (InvalidOperationException ex)
			{
				_logger.ErrorFormat(CultureInfo.InvariantCulture, "Exception in NextVertebraLabel: {0}", ex.Message);
				// The error is logged here and then passed on to the caller. Any changes to the
				// study flags or Application.Properties made before the throw stay in place.
				throw ex;
			}

			return label;
		}

		/// <summary>
		/// This method increments next Disk Label.
		/// </summary>
		/// <returns>
		/// <see cref="DiscLabel"/>
		/// </returns>
		public DiscLabel? NextDiscLabel()
		{
			IViewContext viewContext = null;
			DisplayProtocolMapper.TryGetViewContextFromActiveStudy(ViewContextId, out viewContext);

			IViewContextMpr viewContextMpr = viewContext as IViewContextMpr;
			//if the context clicked was not an MPR context exit
			if (viewContextMpr == null)
			{
				return null;
			}

			Root root = Root.GetRoot();
			if (root == null || root.ActiveStudyContext == null)
			{
				return null;
			}

			DiscLabel? label = _discLabel.Value;
			SpineLabelDirection? autoLabelDirection = null;

			try
			{
				if (root.ActiveStudyContext.OverrideDiscDirection != null)
				{
					autoLabelDirection = root.ActiveStudyContext.OverrideDiscDirection;
					// Unlike the vertebra path, the disc override direction is cleared as soon as
					// it is read. This happens even if a later step throws.
					root.ActiveStudyContext.OverrideDiscDirection = null;
				}
				else if (_hasDiscUserDirection.Value)
				{
					autoLabelDirection = _discUserDirection.Value;
				}

				// Update next disc label
				if (root.ActiveStudyContext.DiscOverrideFlag)
				{
					root.ActiveStudyContext.DiscOverrideFlag = false;
					label = root.ActiveStudyContext.OverrideDiscLabel;

					if(autoLabelDirection == null)
					{
						autoLabelDirection = GetDirectionForOverrideDisc();
						if (autoLabelDirection == null)
						{
							// This is the disc counterpart of the vertebra override case. When
							// there is no override direction, the direction comes from the
							// defaults or stored settings.
							throw new InvalidOperationException("Case 1 - DDirection null");
						}
					}
				}
				else if (!root.ActiveStudyContext.ContextHasDiscLabel)
				{
					DiscLabel discLabel;
					SpineLabelDirection direction;
					GetDefaultDiscLabelAndDirection(out discLabel, out direction);
					label = discLabel;
					if (autoLabelDirection == null)
					{
						autoLabelDirection = direction;
					}
				}
				else if (!_discLabel.Value.HasValue)
				{
					if (_contextSpineLabelDefaults.DiscResetLabelOnViewportChange.Value)
					{
						label = _contextSpineLabelDefaults.DiscNextLabelForReset.Value;

						if (autoLabelDirection == null)
						{
							autoLabelDirection = _contextSpineLabelDefaults.DiscDirectionForReset.Value;
						}
					}
					else
					{
						label = GetDiscLabelForNoReset();

						if (autoLabelDirection == null)
						{
							autoLabelDirection = GetDiscDirectionForNoReset();
						}
					}
				}
				else
				{
					if(autoLabelDirection == null)
					{
						throw new InvalidOperationException("Case 5 - Direction null");
					}

					label = NextInOrderDiscLabel(label, autoLabelDirection.Value, _contextSpineLabelDefaults.DoCycleLabels.Value);
				}

				// Persist next disc label
				if (!root.ActiveStudyContext.ContextHasDiscLabel)
				{
					if(label != null)
					{
						SetDiscLabelForReset(label.Value);
					}

					SetDiscDirectionForReset(autoLabelDirection.Value);
				}

				root.ActiveStudyContext.DiscOverrideFlag = false;
				root.ActiveStudyContext.ContextHasDiscLabel = true;
				SetDiscDirectionForNoReset(autoLabelDirection.Value);

				// The next disc in order is stored so a view without a reset can resume after the
				// disc just placed.
				DiscLabel? nextInOrderDiscLabel;
				if (label == null)
				{
					nextInOrderDiscLabel = NextInOrderDiscLabel(_discLabel.Value, autoLabelDirection.Value, true).Value;
				}
				else
				{
					nextInOrderDiscLabel = NextInOrderDiscLabel(new DiscLabel?(label.Value), autoLabelDirection.Value, true).Value;
				}
				SetDiscLabelForNoReset(nextInOrderDiscLabel.Value);

				_discDirection.Value = autoLabelDirection.Value;

				//this value will be set everytime irrespectiveof whether its set first time or not because there might be a chance that user might change the 
				//direction manually and hence such situation has to be taken care of
				_discUserDirection.Value = autoLabelDirection.Value;
				_hasDiscUserDirection.Value = true;

				if (label != null)
				{
					_discLabel.Value = label;
				}
				// This copies the disc state to the coplanar views on the same volume.
				UpdateOtherSpineLabels(SpineLabelType.Disk);
			}
			catch (InvalidOperationException ex)
			{
				_logger.ErrorFormat(CultureInfo.InvariantCulture, "Exception in NextDiscLabel: {0}", ex.Message);
				throw ex;
			}

			return label;
		}

		/// <summary>
		/// Returns next vertereb label depending upon current label and direction
		/// </summary>
		/// <param name="vertebraLabel">Current vertebral label</param>
		/// <param name="direction">direction of Current vertebral label is being deduced</param>
		/// <param name="withCycling">flag weather labelling should cycle or not</param>
		/// <returns>next in order vertebrae label</returns>
		public VertebraLabel? NextInOrderVertebraLabel(VertebraLabel? vertebraLabel, SpineLabelDirection direction, bool withCycling)
		{

			VertebraLabel? result = null;
			if (direction == SpineLabelDirection.HeadToFoot)
			{
				// S1 and L6 are both treated as the foot end of the column. Going head to foot
				// from either one restarts at C1 with cycling and gives null without it.
				if (vertebraLabel == Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.S1)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.C1 : result;
				}
				else if (vertebraLabel == Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.L6)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.C1 : result;
				}
				else
				{
					// Nullable enum arithmetic steps to the neighbouring numeric value, so the
					// walk depends on the declaration order of VertebraLabel. If the current label
					// is null, the sum stays null and the result falls back to C1.
					vertebraLabel = vertebraLabel + 1;
					result = vertebraLabel;
					// Any step that leaves the defined range lands on C1 whatever withCycling
					// says. Only the explicit S1 and L6 checks above honour withCycling and return
					// null when it is false.
					if (!vertebraLabel.HasValue || !Enum.IsDefined(typeof(VertebraLabel), vertebraLabel))
					{
						result = Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.C1;
					}
				}
			}

			if (direction == SpineLabelDirection.FootToHead)
			{
				// C1 is the head end. Going foot to head from C1 wraps to S1 only when cycling is
				// on.
				if (vertebraLabel == Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.C1)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.S1 : result;
				}
				else
				{
					// This is the same numeric step as above, in the other direction. A value
					// below the first defined member, or a null label, falls back to S1.
					vertebraLabel = vertebraLabel - 1;
					result = vertebraLabel;
					if (!vertebraLabel.HasValue || !Enum.IsDefined(typeof(VertebraLabel), vertebraLabel))
					{
						result = Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.S1;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Returns next disk label depending upon current dislabel and direction
		/// </summary>
		/// <param name="discLabel">Current disk label</param>
		/// <param name="direction">direction of Current disk label is being deduced</param>
		/// <param name="withCycling">flag weather labelling should cycle or not</param>
		/// <returns></returns>
		public DiscLabel? NextInOrderDiscLabel(DiscLabel? discLabel, SpineLabelDirection direction, bool withCycling)
		{
			DiscLabel? result = null;

			if (direction == SpineLabelDirection.HeadToFoot)
			{
				// L5S1 and L6S1 are both treated as the last disc when going head to foot. Both
				// wrap to C1C2 only when withCycling is set.
				if (discLabel == Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L5S1)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.C1C2 : result;
				}
				else if (discLabel == Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L6S1)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.C1C2 : result;
				}
				else
				{
					// Disc labels advance by their numeric enum value, so this walk depends on the
					// declaration order of DiscLabel. An undefined result or a null input falls
					// back to C1C2.
					discLabel = discLabel + 1;
					result = discLabel;
					if (!discLabel.HasValue || !Enum.IsDefined(typeof(DiscLabel), discLabel))
					{
						result = Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.C1C2;
					}
				}
			}

			if (direction == SpineLabelDirection.FootToHead)
			{
				if (discLabel == Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.C1C2)
				{
					result = withCycling ? Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L5S1 : result;
				}    
				else if (discLabel == Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L5L6)
				{
					result = Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L4L5;
				}            
				else
				{
					discLabel = discLabel - 1;
					result = discLabel;
					// Below the first defined disc, or from a null label, the result falls back to
					// L5S1.
					if (!discLabel.HasValue || !Enum.IsDefined(typeof(DiscLabel), discLabel))
					{
						result = Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.L5S1;
					}
				}
			}

			return result;

		}

		/// <summary>
		/// This methods updates spine other contexts for lines which are coplanar to PointOfInterset.
		/// </summary>
		/// <param name="type">
		/// <see cref="SpineLabelType"/>
		/// </param>
		public void UpdateOtherSpineLabels(SpineLabelType type)
		{
			// The method reads and writes view state that belongs to the UI thread, so it throws
			// when called from any other thread.
			Application.Current.Dispatcher.VerifyAccess();

			Root root = Root.GetRoot();
			if (root == null || root.ActiveStudyContext == null || root.ActiveStudyContext.DisplayProtocol == null ||
				root.ActiveStudyContext.DisplayProtocol.ViewContexts == null || this.ViewContextId == Guid.Empty)
			{
				return;
			}

			if (type == SpineLabelType.Vertebra)
			{
				if (VertebraLabel == null || VertebraDirection == null || VertebraUserDirection == null ||
					HasVertebraUserDirection == null)
				{
					return;
				}
			}
			else if (type == SpineLabelType.Disk)
			{
				if (DiscLabel == null || DiscDirection == null || DiscUserDirection == null ||
					HasDiscUserDirection == null)
				{
					return;
				}
			}

			// Only MPR views that show a volume can share labels, because a match needs the same
			// volume id.
			IViewContext viewCxt = root.ActiveStudyContext.DisplayProtocol.ViewContexts.FirstOrDefault(ctx => ctx.Id.Equals(this.ViewContextId));
			IViewContextMpr viewCxtMpr = viewCxt as IViewContextMpr;
			//if the context clicked was not an MPR context or if the selected context has no volume on it exit
			if (viewCxtMpr == null || viewCxtMpr.Volume3d == null || viewCxtMpr.Volume3d.Value == null)
			{
				return;
			}

				
			// The Where is lazy. It is evaluated once by Count and again by the foreach, so the
			// coplanarity test runs twice for every view.
			IEnumerable<IViewContext> coPlanarContexts = root.ActiveStudyContext.DisplayProtocol.ViewContexts.Where(
																	ctx => IsSpineLabelContextCoplanarWith(viewCxtMpr, ctx as IViewContextMpr));

			//When No Contexts are found return.
			if (coPlanarContexts == null || coPlanarContexts.Count() == 0)
			{
				return;
			}

			foreach (IViewContext viewContext in coPlanarContexts)
			{
				// The filter guarantees the view is MPR with a non-null ContextSpineLabel. The
				// code still assumes the concrete ViewContextMpr type.
				ViewContextMpr cxt = viewContext as ViewContextMpr;
				if (type == SpineLabelType.Vertebra)
				{
					if (cxt.ContextSpineLabel.VertebraLabel != null && cxt.ContextSpineLabel.VertebraDirection != null &&
					cxt.ContextSpineLabel.VertebraUserDirection != null && cxt.ContextSpineLabel.HasVertebraUserDirection != null)
					{
						cxt.ContextSpineLabel.VertebraLabel.Value = VertebraLabel.Value;
						cxt.ContextSpineLabel.VertebraDirection.Value = VertebraDirection.Value;
						cxt.ContextSpineLabel.VertebraUserDirection.Value = VertebraUserDirection.Value;
						// Targets are always marked as having a user direction, so their next call
						// steps from the copied label instead of falling back to the defaults.
						cxt.ContextSpineLabel.HasVertebraUserDirection.Value = true;
					}
				}
				else
				{
					if (cxt.ContextSpineLabel.DiscLabel != null && cxt.ContextSpineLabel.DiscDirection != null &&
					cxt.ContextSpineLabel.DiscUserDirection != null && cxt.ContextSpineLabel.HasDiscUserDirection != null)
					{
						cxt.ContextSpineLabel.DiscLabel.Value = DiscLabel.Value;
						cxt.ContextSpineLabel.DiscDirection.Value = DiscDirection.Value;
						cxt.ContextSpineLabel.DiscUserDirection.Value = DiscUserDirection.Value;
						cxt.ContextSpineLabel.HasDiscUserDirection.Value = true;
					}
				}
			}

		}	
		
		/// <summary>
		/// This method finds out if the passed context1 and context2 has same volume attached to it and coplanar
		/// </summary>
		/// <param name="viewCxt1">first view context</param>
		/// <param name="viewCxt2">second view context</param>
		/// <returns> true if they are coplanar and has same volume else false</returns>
		private bool IsSpineLabelContextCoplanarWith(IViewContext viewCxt1, IViewContext viewCxt2)
		{
			IViewContextMpr thisViewCxtMpr = viewCxt1 as IViewContextMpr;
			IViewContextMpr otherViewCxtMpr = viewCxt2 as IViewContextMpr;
			if (thisViewCxtMpr == null || otherViewCxtMpr == null)
			{
				return false;
			}

			// This view itself is excluded, and so are views with no id, no spine label state, or
			// a different volume.
			return (otherViewCxtMpr.Id != ViewContextId && otherViewCxtMpr.Id != Guid.Empty && otherViewCxtMpr.ContextSpineLabel != null &&
				otherViewCxtMpr.Volume3d != null && otherViewCxtMpr.Volume3d.Value != null && otherViewCxtMpr.Volume3d.Value.Id == thisViewCxtMpr.Volume3d.Value.Id &&
				IsCoplanarWith(thisViewCxtMpr, otherViewCxtMpr));
		}

		/// <summary>
		/// This override determines whether the current context contains the same camera plane as the context passed in
		/// </summary>
		/// <param name="thisContext">IContextMpr context</param>
		/// <param name="otherContext">IContextMpr context</param>
		/// <returns>true: if the contexts have coplanar camera planes; false, otherwise</returns>
		public static bool IsCoplanarWith(IContextMpr thisContext, IContextMpr otherContext)
		{
			if (otherContext == null)
			{
				throw new ArgumentNullException("otherContext");
			}

			Vector3 thisPoi;
			Vector3 otherPoi;
			Vector3 thisRotatedNormal;
			Vector3 otherRotatedNormal;
			// The view's rotation is combined with the fixed basis for its primary plane.
			// Inverting the result gives the transform from plane space into volume space.
			Matrix44 notThisPlaneOrientation = thisContext.Orientation.Value;
			Matrix44 thisPlaneOrientation = Matrix44.ConnectSpaces(notThisPlaneOrientation.RotationElements(), GetPlaneOrientation(thisContext.PrimaryOrientation.Value));
			Matrix44 thisPlaneTransform = thisPlaneOrientation.Invert();

			Matrix44 notOtherPlaneOrientation = otherContext.Orientation.Value;
			Matrix44 otherPlaneOrientation = Matrix44.ConnectSpaces(notOtherPlaneOrientation.RotationElements(), GetPlaneOrientation(otherContext.PrimaryOrientation.Value));
			Matrix44 otherPlaneTransform = otherPlaneOrientation.Invert();
			thisPoi = thisContext.PointOfInterest.Value;
			// The plane's local z axis, mapped through the inverse, gives the plane normal in
			// volume space. For an axial view with no rotation this stays at (0, 0, 1).
			thisRotatedNormal = thisPlaneTransform.Transform33(new Vector3(0, 0, 1));
			otherPoi = otherContext.PointOfInterest.Value;
			otherRotatedNormal = otherPlaneTransform.Transform33(new Vector3(0, 0, 1));

			// The two planes count as one when both the normals and the points of interest agree
			// within 0.1.
			return Helpers.AreCoplanar(thisPoi, thisRotatedNormal, otherPoi, otherRotatedNormal, 0.1, 0.1);
		}

		/// <summary>
		/// This method returns the matrix of the passed in orientation
		/// </summary>
		/// <param name="orientation"></param>
		/// <returns>Matrix44</returns>
		public static Matrix44 GetPlaneOrientation(Orientation orientation)
		{
			// Each basis maps the view's local axes for its plane. Any other orientation throws,
			// so callers must only pass axial, coronal or sagittal.
			switch (orientation)
			{
				case Orientation.Axial:
					return Matrix44.Identity;
				case Orientation.Coronal:
					return Matrix44.LinearCombination(new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(0, -1, 0));
				case Orientation.Sagittal:
					return Matrix44.LinearCombination(new Vector3(0, 0, -1), new Vector3(1, 0, 0), new Vector3(0, -1, 0));
			}
			throw new ArgumentException("Unsupported orientation: " + orientation);
		}


		private SpineLabelDirection? GetDirectionForOverrideVertebra()
		{
			SpineLabelDirection? direction = null;
			Root root = Root.GetRoot();

			// The vertebra override direction is chosen first by whether the study has a label
			// yet, then by the reset setting.
			if (!root.ActiveStudyContext.ContextHasVertebraLabel)
			{
				if (_contextSpineLabelDefaults.VertebraResetLabelOnViewportChange.Value)
				{
					direction = _contextSpineLabelDefaults.VertebraDirectionForReset.Value;
				}
				else
				{
					VertebraLabel vertebrae;
					SpineLabelDirection vDirection;
					GetDefaultVertebraLabelAndDirection(out vertebrae, out vDirection);
					direction = vDirection;
				}
			}
			else
			{
				if (_contextSpineLabelDefaults.VertebraResetLabelOnViewportChange.Value)
				{
					direction = _contextSpineLabelDefaults.VertebraDirectionForReset.Value;
				}
				else
				{
					direction = GetVertebraDirectionForNoReset();
				}
			}

			return direction;
		}

		private SpineLabelDirection? GetDirectionForOverrideDisc()
		{
			SpineLabelDirection? direction = null;
			Root root = Root.GetRoot();

			// For discs, the first label in the study always takes the default region's direction,
			// whatever the reset setting says.
			if (!root.ActiveStudyContext.ContextHasDiscLabel)
			{
				DiscLabel discs;
				SpineLabelDirection dDirection;
				GetDefaultDiscLabelAndDirection(out discs, out dDirection);
				direction = dDirection;
			}
			else
			{
				if (_contextSpineLabelDefaults.DiscResetLabelOnViewportChange.Value)
				{
					direction = _contextSpineLabelDefaults.DiscDirectionForReset.Value;
				}
				else
				{
					direction = GetDiscDirectionForNoReset();
				}
			}

			return direction;
		}

		private void GetDefaultVertebraLabelAndDirection(out VertebraLabel vertebra, out SpineLabelDirection direction)
		{
			// If the region is not cervical, thoracic or lumbar, the result stays at C1 going head
			// to foot. Within a region, the start label is chosen by that region's configured
			// direction.
			SpineLabelRegion region = _contextSpineLabelDefaults.VertebraDefaultRegion.Value;
			VertebraLabel label = Valvaren.Hrs.DomainObjects.Annotations.VertebraLabel.C1;
			SpineLabelDirection directionL = SpineLabelDirection.HeadToFoot;
			if (region == SpineLabelRegion.Cervical)
			{
				directionL = _contextSpineLabelDefaults.VertebraCervicalDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.VertebraCervicalHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.VertebraCervicalFootToHeadNextLabel.Value;
				}
			}
			else if (region == SpineLabelRegion.Thoracic)
			{
				directionL = _contextSpineLabelDefaults.VertebraThoracicDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.VertebraThoracicHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.VertebraThoracicFootToHeadNextLabel.Value;
				}
			}
			else if (region == SpineLabelRegion.Lumbar)
			{
				directionL = _contextSpineLabelDefaults.VertebraLumbarDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.VertebraLumbarHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.VertebraLumbarFootToHeadNextLabel.Value;
				}
			}

			vertebra = label;
			direction = directionL;
		}

		private void GetDefaultDiscLabelAndDirection(out DiscLabel disc, out SpineLabelDirection direction)
		{
			// If the region is not recognised, the result stays at C1C2 going head to foot.
			SpineLabelRegion region = _contextSpineLabelDefaults.DiscDefaultRegion.Value;
			DiscLabel label = Valvaren.Hrs.DomainObjects.Annotations.DiscLabel.C1C2;
			SpineLabelDirection directionL = SpineLabelDirection.HeadToFoot;
			if (region == SpineLabelRegion.Cervical)
			{
				directionL = _contextSpineLabelDefaults.DiscCervicalDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.DiscCervicalHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.DiscCervicalFootToHeadNextLabel.Value;
				}
			}
			else if (region == SpineLabelRegion.Thoracic)
			{
				directionL = _contextSpineLabelDefaults.DiscThoracicDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.DiscThoracicHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.DiscThoracicFootToHeadNextLabel.Value;
				}
			}
			else if (region == SpineLabelRegion.Lumbar)
			{
				directionL = _contextSpineLabelDefaults.DiscLumbarDirection.Value;
				if (directionL == SpineLabelDirection.HeadToFoot)
				{
					label = _contextSpineLabelDefaults.DiscLumbarHeadToFootNextLabel.Value;
				}
				else if (directionL == SpineLabelDirection.FootToHead)
				{
					label = _contextSpineLabelDefaults.DiscLumbarFootToHeadNextLabel.Value;
				}
			}

			disc = label;
			direction = directionL;
		}

		private static VertebraLabel GetVertebraLabelForNoReset()
		{
			// The cast throws when the key has never been set, because the value is null or
			// missing. This key is only written after a vertebra label has been placed.
			return (VertebraLabel)Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.NEXTLABEL_FOR_NO_RESET"];
		}

		private static SpineLabelDirection GetVertebraDirectionForNoReset()
		{
			return (SpineLabelDirection)Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.DIRECTION_FOR_NO_RESET"];
		}

		private static void SetVertebraLabelForReset(VertebraLabel label)
		{
			// These Application.Properties entries are shared by every view in the process. That
			// lets a new view continue where another view left off.
			Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.NEXTLABEL_FOR_RESET"] = label;
		}

		private static void SetVertebraDirectionForReset(SpineLabelDirection direction)
		{
			Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.DIRECTION_FOR_RESET"] = direction;
		}

		private static void SetVertebraLabelForNoReset(VertebraLabel label)
		{
			Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.NEXTLABEL_FOR_NO_RESET"] = label;
		}

		private static void SetVertebraDirectionForNoReset(SpineLabelDirection direction)
		{
			Application.Current.Properties["ANNOTATION.SPINE.VERTEBRAE.DIRECTION_FOR_NO_RESET"] = direction;
		}

		private static DiscLabel GetDiscLabelForNoReset()
		{
			// The cast throws if no disc label has been stored yet. The value is written by
			// NextDiscLabel.
			return (DiscLabel)Application.Current.Properties["ANNOTATION.SPINE.DISK.NEXTLABEL_FOR_NO_RESET"];
		}

		private static SpineLabelDirection GetDiscDirectionForNoReset()
		{
			return (SpineLabelDirection)Application.Current.Properties["ANNOTATION.SPINE.DISK.DIRECTION_FOR_NO_RESET"];
		}

		private static void SetDiscDirectionForReset(SpineLabelDirection direction)
		{
			Application.Current.Properties["ANNOTATION.SPINE.DISK.DIRECTION_FOR_RESET"] = direction;
		}

		private static void SetDiscDirectionForNoReset(SpineLabelDirection direction)
		{
			Application.Current.Properties["ANNOTATION.SPINE.DISK.DIRECTION_FOR_NO_RESET"] = direction;
		}

		private static void SetDiscLabelForReset(DiscLabel label)
		{
			Application.Current.Properties["ANNOTATION.SPINE.DISK.NEXTLABEL_FOR_RESET"] = label;
		}

		private static void SetDiscLabelForNoReset(DiscLabel label)
		{
			Application.Current.Properties["ANNOTATION.SPINE.DISK.NEXTLABEL_FOR_NO_RESET"] = label;
		}

		/// <summary>
		/// Sets up the fields that are not serialized before the data-contract serializer fills the rest.
		/// </summary>
		/// <param name="context">streaming context</param>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			_contextSpineLabelDefaults = new ContextSpineLabelDefaultValues();
			_logger = LogManager.GetLogger(typeof(ContextSpineLabel));
		}

		/// <summary>
		/// Gets the types all types that can be serialized
		/// </summary>
		/// <returns>Returns the Array of Types to be serialized</returns>
		private static Type[] GetKnownTypes()
		{
			// This lists the generic state types used by the data-contract serializer. Each one is
			// needed because the fields are declared as interfaces.
			return new[] { typeof(PrimaryState<DiscLabel?>),
				typeof(PrimaryState<VertebraLabel?>),
				typeof(PrimaryState<SpineLabelDirection>),
				typeof(PrimaryState<bool>) };
		}
	}
}
