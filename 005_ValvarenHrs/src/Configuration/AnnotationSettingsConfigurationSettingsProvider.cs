/*
 * Serves annotation-related user settings through the .NET settings provider model, backed by the
 * shared HrsConfiguration singleton and the annotation configuration file at user level.
 * Construction loads that file and subscribes to configuration changes, so reads can go straight
 * to the singleton afterwards. GetPropertyValues maps each requested setting name to a typed
 * lookup and wraps the result with AddValue. SetPropertyValues writes back only the four
 * "DoNotAskMeAgain" booleans, so AutoFlag and AnnnotationsSettings are read-only here. A change to
 * any "ANNOTATION." group in that file is re-raised as PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Specialized;

using log4net;

using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.Configuration
{
   internal sealed class AnnotationSettingsConfigurationSettingsProvider : SettingsProvider, INotifyPropertyChanged
   {
      //Microsoft Settings Storage interface code
      //Implement the INotifyPropertyChanged members
      public event PropertyChangedEventHandler PropertyChanged;

      /// <summary>
      /// The configuration file must be loaded before any Try* lookup below reads from it, which is
      /// why loading happens here rather than on first read.
      /// </summary>
      public AnnotationSettingsConfigurationSettingsProvider()
      {
         _applicationName = GetType().ToString();
         _hrsConfiguration = HrsConfiguration.Instance;
         _hrsConfiguration.LoadConfigurationFile(AnnotationSettingsConfigurationGroup.ConfigurationFile);
         _hrsConfiguration.ConfigurationChanged += new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
      }

      /// <summary>
      /// Removal works with a freshly created delegate because delegates with the same target and
      /// method compare equal, so this detaches the handler added in the constructor.
      /// </summary>
      ~AnnotationSettingsConfigurationSettingsProvider()
      {
         _hrsConfiguration.ConfigurationChanged -= new EventHandler<HrsConfigurationEventArgs>(ConfigurationChanged);
         _hrsConfiguration = null;
      }
      /// <summary>
      /// The file name is matched exactly, while the group prefix is matched case-insensitively, so
      /// "annotation.display" passes but a group in another file never does. The property name
      /// raised is the provider's type name, not a setting name, so listeners get one notification
      /// for any matching change.
      /// </summary>
      private void ConfigurationChanged(object sender, HrsConfigurationEventArgs e)
      {
         if ((e.ConfigurationFile == AnnotationSettingsConfigurationGroup.ConfigurationFile) &&
            (e.ConfigurationGroup.StartsWith("ANNOTATION.", StringComparison.CurrentCultureIgnoreCase)))
         {
            _log.DebugFormat("Configuration Changed in Configuration File: {0} Configuration Group {1}", e.ConfigurationFile, e.ConfigurationGroup);
            OnPropertyChanged(GetType().ToString());
         }
      }
      /// <summary>
      /// The incoming name is ignored in favour of ApplicationName, which is the type's full name
      /// unless the setter has replaced it.
      /// </summary>
      public override void Initialize(string name, NameValueCollection col)
      {
         base.Initialize(ApplicationName, col);
      }

      public override string ApplicationName
      {
         get { return _applicationName; }
         set { _applicationName = value; }
      }

      /// <summary>
      /// Each recognised name adds exactly one entry, even when its lookup fails and a default is
      /// used. Unrecognised names add nothing, so the result can hold fewer entries than requested.
      /// Names are compared ordinally, so "autoflag" counts as unrecognised.
      /// </summary>
      public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
      {
         SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
         foreach (SettingsProperty setting in collection)
         {
            _log.DebugFormat("GetPropertyValues for SettingProperty {0}.", setting.Name);
            if (string.Compare(setting.Name, "AutoFlag", StringComparison.Ordinal) == 0)
            {
               // The seed is overwritten by TryGetAutoFlag, which itself yields true when the
               // lookup fails.
               bool bTemp = true;
               if (!TryGetAutoFlag(out bTemp))
               {
                  _log.Warn("Failed to retrieve persistent annotation auto-flag configuration value.");
               }
               AddValue(values, setting, bTemp);
            }
            else if(string.Compare(setting.Name, "AnnnotationsSettings", StringComparison.Ordinal) == 0)
            {                  
                // A failed lookup leaves the setting's value as null.
                AnnnotationsSettings annnotationsSettings = null;
                if (!_hrsConfiguration.TryGetAnnnotationsSettings(out annnotationsSettings))
                {
                    _log.Warn("Failed to retrieve annotation settings configuration value.");
                }
                AddValue(values, setting, annnotationsSettings);
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainSaveDerivedImage", StringComparison.Ordinal) == 0)
            {
               // Failed reads of the "DoNotAskMeAgain" flags are not logged; the value simply
               // falls back to false.
               bool boolTemp = false;
               TryGetDoNotAskMeAgainSaveDerivedImage(out boolTemp);
               AddValue(values, setting, boolTemp);
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainZeusLicence", StringComparison.Ordinal) == 0)
            {
               bool boolTemp = false;
               TryGetDoNotAskMeAgainZeusLicence(out boolTemp);
               AddValue(values, setting, boolTemp);
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainSaveDerivedSeries", StringComparison.Ordinal) == 0)
            {
               bool boolTemp = false;
               TryGetDoNotAskMeAgainSaveDerivedSeries(out boolTemp);
               AddValue(values, setting, boolTemp);
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainStudyIsNotModifiable", StringComparison.Ordinal) == 0)
            {
               bool bTemp = false;
               TryGetBool(AnnotationSettingsConfigurationGroup.StudyIsNotModifiable, out bTemp);
               AddValue(values, setting, bTemp);
            }
            else
            {                
               _log.WarnFormat("Setting Property {0} is not known by AnnotationSettingsConfigurationSettingsProvider.", setting.Name);
            }
         }
         return values;
      }
      
      /// <summary>
      /// Every entry is written whether or not IsDirty is set. Each value is unboxed to bool, so a
      /// null or non-bool PropertyValue throws instead of being skipped. AutoFlag and
      /// AnnnotationsSettings reach the unknown-name warning and are not persisted.
      /// </summary>
      public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
      {
         foreach (SettingsPropertyValue setting in values)
         {            
            _log.DebugFormat("{0} SetPropertyValues called for SettingProperty {1} IsDirty: {2}.", Name, setting.Name, setting.IsDirty);
            if (string.Compare(setting.Name, "DoNotAskMeAgainSaveDerivedImage", StringComparison.Ordinal) == 0)
            {
               if (!TrySetDoNotAskMeAgainSaveDerivedImage((bool)setting.PropertyValue))
               {
                  _log.ErrorFormat("Setting Property {0} failed AnnotationSettingsConfigurationSettingsProvider.", setting.Name);
               }
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainZeusLicence", StringComparison.Ordinal) == 0)
            {
               if (!TrySetDoNotAskMeAgainZeusLicence((bool)setting.PropertyValue))
               {
                  _log.ErrorFormat("Setting Property {0} failed AnnotationSettingsConfigurationSettingsProvider.", setting.Name);
               }
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainSaveDerivedSeries", StringComparison.Ordinal) == 0)
            {
               if (!TrySetDoNotAskMeAgainSaveDerivedSeries((bool)setting.PropertyValue))
               {
                  _log.ErrorFormat("Setting Property {0} failed AnnotationSettingsConfigurationSettingsProvider.", setting.Name);
               }
            }
            else if (string.Compare(setting.Name, "DoNotAskMeAgainStudyIsNotModifiable", StringComparison.Ordinal) == 0)
            {
               if (!TrySetBool(AnnotationSettingsConfigurationGroup.StudyIsNotModifiable, (bool)setting.PropertyValue))
               {
                  _log.Error("Setting Property DoNotAskMeAgainStudyIsNotModifiable failed in AnnotationSettingsConfigurationSettingsProvider.");
               }
            }
            else
            {
               _log.WarnFormat("Setting Property {0} is not known by AnnotationSettingsConfigurationSettingsProvider.", setting.Name);
            }
         }
      }
      
      /// <summary>
      /// The value is stored as a string rather than a bool. Only "yes" in any case gives true, so
      /// "YES" yields true while "true" or "1" yield false, both with a true return. If the string
      /// cannot be read, the method returns false and leaves autoFlag at true.
      /// </summary>
      private bool TryGetAutoFlag(out bool autoFlag)
      {
         autoFlag = true;

         string sAutoFlag = string.Empty;
         if (!_hrsConfiguration.TryGetConfigString(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            AnnotationSettingsConfigurationGroup.AutoFlagPersistentAnnotation, out sAutoFlag))
         {         
            return false;
         }

         if (string.Compare(sAutoFlag, "yes", StringComparison.OrdinalIgnoreCase) != 0)
         {
            autoFlag = false;
         }
         
         return true;
      }

      /// <summary>
      /// This is the generic writer keyed by entry name. Here it serves only the
      /// StudyIsNotModifiable flag, while the other three flags have dedicated setters.
      /// </summary>
      private bool TrySetBool(string entry, bool value)
      { 
         return _hrsConfiguration.TrySetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            entry, value);
      }

      /// <summary>
      /// A successful lookup whose boxed value is null still returns true but reports false. The
      /// caller therefore sees the same value for "missing" and "explicitly false".
      /// </summary>
      private bool TryGetBool(string entry, out bool value)
      { 
         ValueType configValue;
         bool bStatus = _hrsConfiguration.TryGetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            entry, out configValue);

         if (bStatus && (configValue != null))
         {
            value = (bool) configValue;
         }
         else
         {
            value = false;
         }

         return bStatus;
      }

      /// <summary>
      /// Writes to the same file, level and entry that TryGetDoNotAskMeAgainSaveDerivedImage reads,
      /// so the two must keep using the same entry constant.
      /// </summary>
      private bool TrySetDoNotAskMeAgainSaveDerivedImage(bool value)
      {
         return _hrsConfiguration.TrySetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
             AnnotationSettingsConfigurationGroup.SaveDerivedImage, value);
      }

      /// <summary>
      /// Follows the same pattern as TryGetBool for the SaveDerivedImage entry, with false as the
      /// fallback on failure or a null value.
      /// </summary>
      private bool TryGetDoNotAskMeAgainSaveDerivedImage(out bool value)
      {
         ValueType configValue;
         bool bStatus = _hrsConfiguration.TryGetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            AnnotationSettingsConfigurationGroup.SaveDerivedImage, out configValue);

         if (bStatus && (configValue != null))
         {
            value = (bool) configValue;
         }
         else
         {
            value = false;
         }

         return bStatus;
      }

      /// <summary>
      /// Paired with TryGetDoNotAskMeAgainZeusLicence through the ZeusLicence entry constant.
      /// </summary>
      private bool TrySetDoNotAskMeAgainZeusLicence(bool value)
      {
         return _hrsConfiguration.TrySetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
             AnnotationSettingsConfigurationGroup.ZeusLicence, value);
      }

      /// <summary>
      /// Follows the same pattern as TryGetBool, applied to the ZeusLicence entry.
      /// </summary>
      private bool TryGetDoNotAskMeAgainZeusLicence(out bool value)
      {
         ValueType configValue;
         bool bStatus = _hrsConfiguration.TryGetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            AnnotationSettingsConfigurationGroup.ZeusLicence, out configValue);

         if (bStatus && (configValue != null))
         {
            value = (bool) configValue;
         }
         else
         {
            value = false;
         }

         return bStatus;
      }

      /// <summary>
      /// Paired with TryGetDoNotAskMeAgainSaveDerivedSeries through the SaveDerivedSeries entry
      /// constant.
      /// </summary>
      private bool TrySetDoNotAskMeAgainSaveDerivedSeries(bool value)
      {
         return _hrsConfiguration.TrySetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
               AnnotationSettingsConfigurationGroup.SaveDerivedSeries, value);
      }

      /// <summary>
      /// Follows the same pattern as TryGetBool, applied to the SaveDerivedSeries entry.
      /// </summary>
      private bool TryGetDoNotAskMeAgainSaveDerivedSeries(out bool value)
      {
         ValueType configValue;
         bool bStatus = _hrsConfiguration.TryGetConfigBool(AnnotationSettingsConfigurationGroup.ConfigurationFile, ConfigurationLevel.User,
            AnnotationSettingsConfigurationGroup.SaveDerivedSeries, out configValue);

         if (bStatus && (configValue != null))
         {
            value = (bool) configValue;
         }
         else
         {
            value = false;
         }

         return bStatus;
      }

      #region Private Methods
      /// <summary>
      /// The live and serialized values are set to the same object, and IsDirty is cleared. Freshly
      /// loaded values are therefore marked as unchanged rather than pending a save.
      /// </summary>
      private void AddValue<T>(SettingsPropertyValueCollection values, SettingsProperty setting, T v)
      {
         SettingsPropertyValue value = new SettingsPropertyValue(setting);
         value.PropertyValue = v;
         value.SerializedValue = v;
         value.IsDirty = false;
         values.Add(value);
      }

      /// <summary>
      /// Raising is delegated to the RaiseEvent extension on the PropertyChanged event, with this
      /// provider as the sender.
      /// </summary>
      private void OnPropertyChanged(string propertyName)
      {
         PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(propertyName));
      }
      #endregion
      
      #region Private Fields
      /// <summary>
      /// Defaults to the type's full name in the constructor and is what Initialize passes to the
      /// base class.
      /// </summary>
      private string _applicationName;
      /// <summary>
      /// The process-wide configuration singleton that holds the change subscription; it is cleared
      /// in the finalizer after unsubscribing.
      /// </summary>
      private HrsConfiguration _hrsConfiguration;
      /// <summary>
      /// A static logger shared by every instance of the provider.
      /// </summary>
      private static readonly ILog _log = LogManager.GetLogger(typeof(AnnotationSettingsConfigurationSettingsProvider));
      #endregion
   }
}
