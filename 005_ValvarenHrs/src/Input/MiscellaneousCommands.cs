/*
 * Holds twenty-eight miscellaneous commands. Each private static field builds one RoutedHrsCommand
 * in its initializer from a Guid literal, CommandCategories.Miscellaneous, a value of
 * HrsCommandClassTypes, an HrsCommandViewType and two Localized members. A matching get-only
 * property returns that instance each time it is read. The initializers run once, when the class
 * is first used; none of them reads another field, so their order, which differs from the property
 * order, does not matter.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Static, with private fields and get-only properties, so callers can read commands but cannot
    /// swap them.
    /// </summary>
    [Unmanaged]
    public static class MiscellaneousCommands
    {
        #region Commands
        /// <summary>
        /// Delete, Delete1, Delete2 and Delete3 are all ExplicitClass with view type None. They
        /// differ only in their Guid and Localized arguments, so the compiler cannot catch a
        /// reference to the wrong one.
        /// </summary>
        public static RoutedHrsCommand Delete
        {
            get
            {
                return _delete;
            }
        }

        public static RoutedHrsCommand InvertImageSeries
        {
            get
            {
                return _invertImageSeries;
            }
        }

        public static RoutedHrsCommand Deleteimageorseries
        {
            get
            {
                return _deleteimageorseries;
            }
        }

        /// <summary>
        /// ToggleCADMarks, CADMarksPresentation2 and ShowTooltipsforCADMarks are built identically
        /// apart from Guid and Localized members: KeyDownClass | MouseButtonUpClass with view type
        /// None.
        /// </summary>
        public static RoutedHrsCommand ToggleCADMarks
        {
            get
            {
                return _toggleCADMarks;
            }
        }

        public static RoutedHrsCommand ViewStudyDetails
        {
            get
            {
                return _viewStudyDetails;
            }
        }

        public static RoutedHrsCommand ConfirmDeletion
        {
            get
            {
                return _confirmDeletion;
            }
        }

        public static RoutedHrsCommand CADMarksPresentation2
        {
            get
            {
                return _cADMarksPresentation2;
            }
        }

        /// <summary>
        /// DeleteImage, DeleteSeries, UndeleteImage and UndeleteSeries share KeyDownClass |
        /// MouseButtonUpClass with ActiveView.
        /// </summary>
        public static RoutedHrsCommand DeleteImage
        {
            get
            {
                return _deleteImage;
            }
        }

        public static RoutedHrsCommand ToggleText
        {
            get
            {
                return _toggleText;
            }
        }

        public static RoutedHrsCommand ShowAll
        {
            get
            {
                return _showAll;
            }
        }

        public static RoutedHrsCommand MakecurrentDPFdefault
        {
            get
            {
                return _makecurrentDPFdefault;
            }
        }

        public static RoutedHrsCommand ViewSequenceProperties
        {
            get
            {
                return _viewSequenceProperties;
            }
        }

        public static RoutedHrsCommand DeleteSeries
        {
            get
            {
                return _deleteSeries;
            }
        }

        public static RoutedHrsCommand ShowTooltipsforCADMarks
        {
            get
            {
                return _showTooltipsforCADMarks;
            }
        }

        public static RoutedHrsCommand Delete1
        {
            get
            {
                return _delete1;
            }
        }

        public static RoutedHrsCommand UndeleteImage
        {
            get
            {
                return _undeleteImage;
            }
        }

        public static RoutedHrsCommand UndeleteSeries
        {
            get
            {
                return _undeleteSeries;
            }
        }

        public static RoutedHrsCommand Togglebrightnessofallauxiliarymonitors
        {
            get
            {
                return _togglebrightnessofallauxiliarymonitors;
            }
        }

        public static RoutedHrsCommand Delete2
        {
            get
            {
                return _delete2;
            }
        }

        /// <summary>
        /// Its field is the only one in these files that combines ExplicitClass with another class
        /// type, KeyDownClass, through bitwise OR.
        /// </summary>
        public static RoutedHrsCommand MGHistoricalSimilarImages
        {
            get
            {
                return _mGHistoricalSimilarImages;
            }
        }

        public static RoutedHrsCommand ManageDisplayProtocols
        {
            get
            {
                return _manageDisplayProtocols;
            }
        }

        public static RoutedHrsCommand Toggleimagesortorder
        {
            get
            {
                return _toggleimagesortorder;
            }
        }

        public static RoutedHrsCommand DisplayDICOMHeader
        {
            get
            {
                return _displayDICOMHeader;
            }
        }

        public static RoutedHrsCommand Delete3
        {
            get
            {
                return _delete3;
            }
        }

        public static RoutedHrsCommand MakecurrentdefaultDPFalternate
        {
            get
            {
                return _makecurrentdefaultDPFalternate;
            }
        }

        /// <summary>
        /// Its backing field is declared first among the fields even though this property comes
        /// near the end. This has no effect, because no initializer depends on another.
        /// </summary>
        public static RoutedHrsCommand AddImageWithData
        {
            get
            {
                return _addImageWithData;
            }
        }

        public static RoutedHrsCommand UserPreferencesActivate
        {
            get
            {
                return _userPreferencesActivate;
            }
        }
        /// <summary>
        /// Its Guid literal is written in upper case. The Guid string constructor parses
        /// hexadecimal digits regardless of case, so this needs no special handling.
        /// </summary>
        public static RoutedHrsCommand CrossReferenceLinesToggle
        {
            get
            {
                return _crossReferenceLinesToggle;
            }
        }

        #endregion Commands

        #region private member variables
        /// <summary>
        /// Upper-case Guid digits, like the cross-reference field at the end. Lower-case and
        /// upper-case literals parse the same way.
        /// </summary>
        private static RoutedHrsCommand _addImageWithData = new RoutedHrsCommand(new Guid("09F32E29-595D-4877-A4E5-871498B92106"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._addImageWithDataText, Localized._addImageWithDataName);
        /// <summary>
        /// A malformed Guid literal would throw FormatException during static initialization, and
        /// then reading any property of this class would throw TypeInitializationException.
        /// </summary>
        private static RoutedHrsCommand _delete = new RoutedHrsCommand(new Guid("e5e93003-d89b-494d-9123-52e087960e97"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._deleteText, Localized._deleteName);
        /// <summary>
        /// The only field in this class with FocusOrActiveView.
        /// </summary>
        private static RoutedHrsCommand _invertImageSeries = new RoutedHrsCommand(new Guid("cddf4b0f-910a-4a44-9a21-447c4e6c4b24"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.FocusOrActiveView, Localized._invertImageSeriesText, Localized._invertImageSeriesName);
        private static RoutedHrsCommand _deleteimageorseries = new RoutedHrsCommand(new Guid("186cb611-c058-4831-874d-7a597a122aa0"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._deleteimageorseriesText, Localized._deleteimageorseriesName);
        private static RoutedHrsCommand _toggleCADMarks = new RoutedHrsCommand(new Guid("96112a15-a7bc-4141-a8e0-9e5b9f221728"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._toggleCADMarksText, Localized._toggleCADMarksName);
        private static RoutedHrsCommand _viewStudyDetails = new RoutedHrsCommand(new Guid("c34ee219-2af1-457a-abc1-34505f3fb0f1"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._viewStudyDetailsText, Localized._viewStudyDetailsName);
        private static RoutedHrsCommand _confirmDeletion = new RoutedHrsCommand(new Guid("8551bc26-4054-48f1-abfe-29444cc17721"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._confirmDeletionText, Localized._confirmDeletionName);
        private static RoutedHrsCommand _cADMarksPresentation2 = new RoutedHrsCommand(new Guid("4f880630-f226-4d50-bb47-d5aae629d58f"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._cADMarksPresentation2Text, Localized._cADMarksPresentation2Name);
        /// <summary>
        /// KeyDownClass | MouseButtonUpClass with ActiveView, the combination used by the image and
        /// series delete and undelete fields.
        /// </summary>
        private static RoutedHrsCommand _deleteImage = new RoutedHrsCommand(new Guid("2f498941-8562-4c2d-8a4c-79078b2fa96e"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._deleteImageText, Localized._deleteImageName);
        /// <summary>
        /// The only field in this class with AllViews, and it uses KeyDownClass alone.
        /// </summary>
        private static RoutedHrsCommand _toggleText = new RoutedHrsCommand(new Guid("f8c7d64d-be2d-4f60-acf3-7ff8297628f1"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.AllViews, Localized._toggleTextText, Localized._toggleTextName);
        private static RoutedHrsCommand _showAll = new RoutedHrsCommand(new Guid("268ae352-a228-4a7d-8890-11d01c84c382"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._showAllText, Localized._showAllName);
        private static RoutedHrsCommand _makecurrentDPFdefault = new RoutedHrsCommand(new Guid("7a7c7c5d-992c-45b7-a28f-536ee8de2ad7"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._makecurrentDPFdefaultText, Localized._makecurrentDPFdefaultName);
        private static RoutedHrsCommand _viewSequenceProperties = new RoutedHrsCommand(new Guid("5691926d-f1ea-4bf3-8462-5ccf34905a6c"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._viewSequencePropertiesText, Localized._viewSequencePropertiesName);
        private static RoutedHrsCommand _deleteSeries = new RoutedHrsCommand(new Guid("539a986f-1e13-493e-97db-a6f88d88e085"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._deleteSeriesText, Localized._deleteSeriesName);
        private static RoutedHrsCommand _showTooltipsforCADMarks = new RoutedHrsCommand(new Guid("90faec79-ba3c-423c-bd0f-1c6c618c7dc2"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.None, Localized._showTooltipsforCADMarksText, Localized._showTooltipsforCADMarksName);
        private static RoutedHrsCommand _delete1 = new RoutedHrsCommand(new Guid("dc880884-45d4-4ec5-8e0c-88d1f010f94c"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._delete1Text, Localized._delete1Name);
        private static RoutedHrsCommand _undeleteImage = new RoutedHrsCommand(new Guid("2c897d8a-dcbc-417d-945e-3d9efd274ef9"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._undeleteImageText, Localized._undeleteImageName);
        private static RoutedHrsCommand _undeleteSeries = new RoutedHrsCommand(new Guid("4a856ab4-465c-48f2-9bd3-ef4144945ec2"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._undeleteSeriesText, Localized._undeleteSeriesName);
        /// <summary>
        /// KeyDownClass with view type None, the same as the user-preferences and
        /// cross-reference-line fields.
        /// </summary>
        private static RoutedHrsCommand _togglebrightnessofallauxiliarymonitors = new RoutedHrsCommand(new Guid("9faf2ac0-0247-4bc7-8236-42908eed4199"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._togglebrightnessofallauxiliarymonitorsText, Localized._togglebrightnessofallauxiliarymonitorsName);
        private static RoutedHrsCommand _delete2 = new RoutedHrsCommand(new Guid("09e37cc7-2fa2-4137-8395-21ff8f26fbf3"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._delete2Text, Localized._delete2Name);
        /// <summary>
        /// Combines KeyDownClass with ExplicitClass and uses ActiveView.
        /// </summary>
        private static RoutedHrsCommand _mGHistoricalSimilarImages = new RoutedHrsCommand(new Guid("cb5e0bcb-85c3-4bc0-ba99-75b9d0009d1e"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.ActiveView, Localized._mGHistoricalSimilarImagesText, Localized._mGHistoricalSimilarImagesName);
        private static RoutedHrsCommand _manageDisplayProtocols = new RoutedHrsCommand(new Guid("2a1a19ce-071a-4f04-9098-30ca5b887359"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._manageDisplayProtocolsText, Localized._manageDisplayProtocolsName);
        /// <summary>
        /// KeyDownClass alone with ActiveView. The other ActiveView fields here add
        /// MouseButtonUpClass or ExplicitClass.
        /// </summary>
        private static RoutedHrsCommand _toggleimagesortorder = new RoutedHrsCommand(new Guid("d232dcce-fc3c-4081-8bc7-f5d060f342e1"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.ActiveView, Localized._toggleimagesortorderText, Localized._toggleimagesortorderName);
        /// <summary>
        /// Built like the delete and undelete fields, with KeyDownClass | MouseButtonUpClass and
        /// ActiveView.
        /// </summary>
        private static RoutedHrsCommand _displayDICOMHeader = new RoutedHrsCommand(new Guid("a14e41eb-652b-406a-97b9-e3db2700c3b1"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass | HrsCommandClassTypes.MouseButtonUpClass, HrsCommandViewType.ActiveView, Localized._displayDICOMHeaderText, Localized._displayDICOMHeaderName);
        private static RoutedHrsCommand _delete3 = new RoutedHrsCommand(new Guid("c2455bf4-33ad-496e-8257-62080ec822d6"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._delete3Text, Localized._delete3Name);
        /// <summary>
        /// ExplicitClass with view type None, the same as the other display-protocol default field.
        /// </summary>
        private static RoutedHrsCommand _makecurrentdefaultDPFalternate = new RoutedHrsCommand(new Guid("8c5dcafe-035a-4f8d-9b5c-549f20e9520c"), CommandCategories.Miscellaneous, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._makecurrentdefaultDPFalternateText, Localized._makecurrentdefaultDPFalternateName);
        private static RoutedHrsCommand _userPreferencesActivate = new RoutedHrsCommand(new Guid("453e984b-5c88-4d3a-883a-18701f07bef1"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._userPreferencesActivateText, Localized._userPreferencesActivateName);
        /// <summary>
        /// Each Guid literal in these files differs from all the others. A new command needs an
        /// unused one.
        /// </summary>
        private static RoutedHrsCommand _crossReferenceLinesToggle = new RoutedHrsCommand(new Guid("C61CC9AF-C6A8-4fe9-8BF2-03F4DE78A163"), CommandCategories.Miscellaneous, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._crossReferenceLinesToggleText, Localized._crossReferenceLinesToggleName);

        #endregion private member variables
    }//class MiscellaneousCommands
}//namespace Valvaren.Hrs.Input
