/*
 * Holds the process-wide 3D preset state for the UI. On first use it copies the preset tables from
 * ApplicationSettings, then hands out editable copies of them through PrimaryState holders, along
 * with the active VR view context and the current intensity transform. Every member except
 * Instance must be called on the WPF application's dispatcher thread. The single instance is held
 * only weakly, so once no caller keeps it, a later Instance read builds a new one from the
 * settings as they are at that moment.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.PresentationModel
{
	public class Context3DPresets : IContext3DPresets, IDispatcherObject
	{
		/// <summary>
		/// Copies each default table from settings into a new Dictionary, so later edits to the
		/// settings' dictionaries don't reach this snapshot; the immutable site collection is kept
		/// as the same reference.
		/// </summary>
		private Context3DPresets()
		{
			_site3DPresetsCollection = ApplicationSettings.Instance.Presets3DSettings.Site3DPresetsCollection;
			_default3DPresetsValuesWithSegmentation = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(ApplicationSettings.Instance.Presets3DSettings.Default3DPresetsWithSegmentation);
            _default3DPresetsValuesWithoutSegmentation = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(ApplicationSettings.Instance.Presets3DSettings.Default3DPresetsWithoutSegmentation);
            _initial3DPresetsKeysWithSegmentation = new Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>(ApplicationSettings.Instance.Presets3DSettings.Default3DPresetsKeysWithSegmentation);
			_initial3DPresetsKeysWithoutSegmentation = new Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>(ApplicationSettings.Instance.Presets3DSettings.Default3DPresetsKeysWithoutSegmentation);
		}

		/// <summary>
		/// Double-checked creation: the weak target is read once without the lock and again inside
		/// it, so threads racing on first use build only one instance while the weak target is
		/// alive.
		/// </summary>
		public static IContext3DPresets Instance
		{
			get
			{
				var instance = (IContext3DPresets)_instance.Target;

				if(instance == null)
				{
					lock(_syncLock)
					{
						instance = (IContext3DPresets)_instance.Target;

						if(instance == null)
						{
							instance = new Context3DPresets();
							_instance.Target = instance;
						}
					}
				}
				return instance;
			}
            // Replaces the weak reference itself; assigning null makes the next get build a fresh
            // instance, and an assigned object is not kept alive by this property.
            set
            {
                _instance = new WeakReference(value);
            }
		}
        ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> _site3DPresetsCollection;
        Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> _default3DPresetsValuesWithSegmentation;
        Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> _default3DPresetsValuesWithoutSegmentation;
        Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>> _initial3DPresetsKeysWithoutSegmentation;
		Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>> _initial3DPresetsKeysWithSegmentation;
		/// <summary>
		/// Cached site presets; the setter writes the value both here and back to
		/// ApplicationSettings, and a null cache is refilled from the settings on the next get.
		/// </summary>
		public ImmutableDictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData> Site3DPresetsCollection
		{
			get
			{
                Dispatcher.VerifyAccess();
                if (_site3DPresetsCollection == null)
                {
                    _site3DPresetsCollection = ApplicationSettings.Instance.Presets3DSettings.Site3DPresetsCollection;
                }

                return _site3DPresetsCollection;
			}

			set
			{
				Dispatcher.VerifyAccess();
                this._site3DPresetsCollection = value;
                ApplicationSettings.Instance.Presets3DSettings.Site3DPresetsCollection = value;
            }
		}

        /// <summary>
        /// Lazily filled: whenever the held Value is null on read, it gets a new copy of the
        /// constructor snapshot, so setting Value to null resets these presets to the defaults
        /// captured at construction.
        /// </summary>
        IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> _default3DPresetsWithSegmentation = new PrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>>();
		public IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> Default3DPresetsWithSegmentation
		{
			get
			{
				Dispatcher.VerifyAccess();

				if(_default3DPresetsWithSegmentation.Value == null)
				{
                    _default3DPresetsWithSegmentation.Value = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(_default3DPresetsValuesWithSegmentation);
                }
				return _default3DPresetsWithSegmentation;
			}
		}

        IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> _default3DPresetsWithoutSegmentation = new PrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>>();
		/// <summary>
		/// Same lazy reset-to-snapshot behaviour as Default3DPresetsWithSegmentation, using the
		/// without-segmentation snapshot.
		/// </summary>
		public IPrimaryState<Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>> Default3DPresetsWithoutSegmentation
			{
			get
			{
				Dispatcher.VerifyAccess();

				if (_default3DPresetsWithoutSegmentation.Value== null)
				{
                    _default3DPresetsWithoutSegmentation.Value = new Dictionary<KeyValuePair<string, PresetAltKey>, VRPresetCommonData>(_default3DPresetsValuesWithoutSegmentation);
                }
				return _default3DPresetsWithoutSegmentation;
			}
		}

		/// <summary>
		/// Backs Default3DPresetsKeysWithoutSegmentation, even though it is declared next to the
		/// with-segmentation property.
		/// </summary>
		IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>> _default3DPresetsKeysWithoutSegmentation = new PrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>>();
		/// <summary>
		/// Maps a display type and modality pair to the key of its initial preset; a null Value is
		/// refilled with a copy of the keys snapshot taken at construction.
		/// </summary>
		public IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>> Default3DPresetsKeysWithSegmentation
		{
			get
			{
				Dispatcher.VerifyAccess();

				if (_default3DPresetsKeysWithSegmentation.Value == null)
				{
					_default3DPresetsKeysWithSegmentation.Value = new Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>(_initial3DPresetsKeysWithSegmentation);
				}

				return _default3DPresetsKeysWithSegmentation;
			}
		}

		/// <summary>
		/// Backs Default3DPresetsKeysWithSegmentation.
		/// </summary>
		IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>> _default3DPresetsKeysWithSegmentation = new PrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>>();
		public IPrimaryState<Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>> Default3DPresetsKeysWithoutSegmentation
		{
			get
			{
				Dispatcher.VerifyAccess();

				if (_default3DPresetsKeysWithoutSegmentation.Value == null)
				{
					_default3DPresetsKeysWithoutSegmentation.Value = new Dictionary<KeyValuePair<VRDisplayType, DomainObjects.Modality>, KeyValuePair<string, PresetAltKey>>(_initial3DPresetsKeysWithoutSegmentation);
				}

				return _default3DPresetsKeysWithoutSegmentation;
			}
		}

		/// <summary>
		/// Unlike the preset tables, this class never assigns a Value to these holders; callers set
		/// it.
		/// </summary>
		readonly IPrimaryState<IViewContextVR> _activViewContextVR = new PrimaryState<IViewContextVR>();
		public IPrimaryState<IViewContextVR> ActivViewContextVR
		{
			get
			{
				Dispatcher.VerifyAccess();
				return _activViewContextVR;
			}
		}

		readonly IPrimaryState<IntensityTransform> _viewContext3DPreset = new PrimaryState<IntensityTransform>();
		public IPrimaryState<IntensityTransform> ViewContext3DPreset
		{
			get
			{
				Dispatcher.VerifyAccess();
				return _viewContext3DPreset;
			}
		}

		/// <summary>
		/// VerifyAccess on this dispatcher throws when the calling thread is not the WPF
		/// application's UI thread, and Application.Current must exist for any guarded member to
		/// work.
		/// </summary>
		public Dispatcher Dispatcher
		{
			get { return Application.Current.Dispatcher; }
		}

		/// <summary>
		/// Starts with a null target, so the first Instance read takes the creation path.
		/// </summary>
		static WeakReference _instance = new WeakReference(null);
		static object _syncLock = new object();
	}
}
