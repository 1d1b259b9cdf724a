using System;

namespace Valvaren.Hrs.Input
{
	/// <summary>
	/// Workflow commands & their meta data.
	/// </summary>
	[Unmanaged]
	public static class WorkflowCommands
	{
		#region Properties
		
		/// <summary>
		/// Like the window/level commands, each property exposes one shared static instance. Its
		/// identity is the Guid passed in the matching field.
		/// </summary>
		public static RoutedHrsCommand CloseStudyasNeedingOverRead
		{
			get { return _closeStudyasNeedingOverRead; }
		}
		/// <summary>
		/// This property and Changestudystatusbyexternalapp1 are two different commands with the
		/// same category, trigger type and view target. Only their Guids and localized strings
		/// differ.
		/// </summary>
		public static RoutedHrsCommand Changestudystatusbyexternalapp
		{
			get { return _changestudystatusbyexternalapp; }
		}
		public static RoutedHrsCommand SaveSPallreturn
		{
			get { return _saveSPallreturn; }
		}
		public static RoutedHrsCommand CloseStudyasReviewed
		{
			get { return _closeStudyasReviewed; }
		}
		public static RoutedHrsCommand CloseStudy
		{
			get { return _closeStudy; }
		}
		public static RoutedHrsCommand CloseaninvalidStudy
		{
			get { return _closeaninvalidStudy; }
		}
		public static RoutedHrsCommand MarkStudyasDictated
		{
			get { return _markStudyasDictated; }
		}
		public static RoutedHrsCommand SaveDPreturn
		{
			get { return _saveDPreturn; }
		}
		public static RoutedHrsCommand ChangeStudyStatusnotifications
		{
			get { return _changeStudyStatusnotifications; }
		}
		public static RoutedHrsCommand CloseStudyasReported
		{
			get { return _closeStudyasReported; }
		}
		public static RoutedHrsCommand CloseStudynotifications
		{
			get { return _closeStudynotifications; }
		}
		/// <summary>
		/// This is the only workflow command here that targets HrsCommandViewType.AllViews. All the
		/// others target None.
		/// </summary>
		public static RoutedHrsCommand CloseAllStudies
		{
			get { return _closeAllStudies; }
		}
		public static RoutedHrsCommand CloseStudyasDictated
		{
			get { return _closeStudyasDictated; }
		}
		public static RoutedHrsCommand MarkStudyasPerformed
		{
			get { return _markStudyasPerformed; }
		}
		public static RoutedHrsCommand SearchforStudiesbyPatientName
		{
			get { return _searchforStudiesbyPatientName; }
		}
		public static RoutedHrsCommand MarkStudyasReported
		{
			get { return _markStudyasReported; }
		}
		public static RoutedHrsCommand MarkStudyasReviewed
		{
			get { return _markStudyasReviewed; }
		}
		public static RoutedHrsCommand MarkStudyasTranscribed
		{
			get { return _markStudyasTranscribed; }
		}
		public static RoutedHrsCommand MarkStudyasNeedingOverRead
		{
			get { return _markStudyasNeedingOverRead; }
		}
		public static RoutedHrsCommand OpenadearchivedStudy
		{
			get { return _openadearchivedStudy; }
		}
		public static RoutedHrsCommand ShowUnreportedStudies
		{
			get { return _showUnreportedStudies; }
		}
		/// <summary>
		/// Despite the numeric suffix, this is its own command, kept apart from
		/// Changestudystatusbyexternalapp by its Guid.
		/// </summary>
		public static RoutedHrsCommand Changestudystatusbyexternalapp1
		{
			get { return _changestudystatusbyexternalapp1; }
		}
		public static RoutedHrsCommand SaveSPannotationreturn
		{
			get { return _saveSPannotationreturn; }
		}

		#endregion Properties

		#region Private Fields

		/// <summary>
		/// Close the current study, mark the study as Needing Over Read.
		/// </summary>
		private static RoutedHrsCommand _closeStudyasNeedingOverRead = new RoutedHrsCommand(new Guid("dced000b-7b1d-4016-9edc-ae89d3cffa3a"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._closeStudyasNeedingOverReadText, Localized._closeStudyasNeedingOverReadName);
		/// <summary>
		/// This is an explicit workflow command that targets no view. It shares its metadata
		/// pattern with the other external-app status command.
		/// </summary>
		private static RoutedHrsCommand _changestudystatusbyexternalapp = new RoutedHrsCommand(new Guid("d67ea714-7917-43a0-90fe-a4fba31c769c"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changestudystatusbyexternalappText, Localized._changestudystatusbyexternalappName);
		/// <summary>
		/// Save the study, return [Unreported]
		/// </summary>
		private static RoutedHrsCommand _saveSPallreturn = new RoutedHrsCommand(new Guid("b2328618-3cd3-4340-93a6-8436ce0d7171"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._saveSPallreturnText, Localized._saveSPallreturnName);
		/// <summary>
		/// Close the current study, mark the study as Reviewed.
		/// </summary>
		private static RoutedHrsCommand _closeStudyasReviewed = new RoutedHrsCommand(new Guid("840a9a1a-c1d8-43c7-be45-fc1c86ef771a"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._closeStudyasReviewedText, Localized._closeStudyasReviewedName);
		/// <summary>
		/// Close the current study.  Do not change the workflow state.
		/// </summary>
		private static RoutedHrsCommand _closeStudy = new RoutedHrsCommand(new Guid("968b0026-925a-452e-88f3-19e1e3cdb59b"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._closeStudyText, Localized._closeStudyName);
		/// <summary>
		/// Close the current study, mark the study as Invalid.
		/// </summary>
		private static RoutedHrsCommand _closeaninvalidStudy = new RoutedHrsCommand(new Guid("cf7edf2d-ba40-476d-8fc4-09bc06893dca"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeaninvalidStudyText, Localized._closeaninvalidStudyName);
		/// <summary>
		/// Mark the current study as Dictated.
		/// </summary>
		private static RoutedHrsCommand _markStudyasDictated = new RoutedHrsCommand(new Guid("efde5a34-e59d-4a7e-9eb0-1729b9717ba0"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasDictatedText, Localized._markStudyasDictatedName);
		/// <summary>
		/// Save the study, return [LOCKED]
		/// </summary>
		private static RoutedHrsCommand _saveDPreturn = new RoutedHrsCommand(new Guid("d8d9c741-9d0f-4e31-9fbb-2e43a8c8b8aa"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._saveDPreturnText, Localized._saveDPreturnName);
		/// <summary>
		/// Changes the status of a study as seen in the notification area
		/// </summary>
		private static RoutedHrsCommand _changeStudyStatusnotifications = new RoutedHrsCommand(new Guid("b880a95a-4706-4c9a-b44a-a3a84004f1c6"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changeStudyStatusnotificationsText, Localized._changeStudyStatusnotificationsName);
		/// <summary>
		/// Close the current study, mark the study as Reported.
		/// </summary>
		private static RoutedHrsCommand _closeStudyasReported = new RoutedHrsCommand(new Guid("b92bc55d-072d-4e11-a946-5a2c81bafdde"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._closeStudyasReportedText, Localized._closeStudyasReportedName);
		/// <summary>
		/// Closes the unattended study and removes its notification status from the notification area
		/// </summary>
		private static RoutedHrsCommand _closeStudynotifications = new RoutedHrsCommand(new Guid("7a88b95f-e81a-45e7-baf0-e5062934e2e8"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._closeStudynotificationsText, Localized._closeStudynotificationsName);
		/// <summary>
		/// Close all  ative studies in all tabs
		/// </summary>
		private static RoutedHrsCommand _closeAllStudies = new RoutedHrsCommand(new Guid("06c6bb65-707c-4b7d-98b7-50fb91f4ae1a"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.AllViews, Localized._closeAllStudiesText, Localized._closeAllStudiesName);
		/// <summary>
		/// Close the current study, mark the study as Dictated.
		/// </summary>
		private static RoutedHrsCommand _closeStudyasDictated = new RoutedHrsCommand(new Guid("715cd277-6085-4f3d-8c14-a184ac461a39"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._closeStudyasDictatedText, Localized._closeStudyasDictatedName);
		/// <summary>
		/// Mark the current study as Performed.
		/// </summary>
		private static RoutedHrsCommand _markStudyasPerformed = new RoutedHrsCommand(new Guid("a1b83487-9e4e-4a61-86b8-d6c485a3aa8b"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasPerformedText, Localized._markStudyasPerformedName);
		/// <summary>
		/// Search for New Studies by Patient Name.
		/// </summary>
		private static RoutedHrsCommand _searchforStudiesbyPatientName = new RoutedHrsCommand(new Guid("08f4e297-7795-41cc-a5e1-9eaeff5c0bdf"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._searchforStudiesbyPatientNameText, Localized._searchforStudiesbyPatientNameName);
		/// <summary>
		/// Mark the current study as Reported.
		/// </summary>
		private static RoutedHrsCommand _markStudyasReported = new RoutedHrsCommand(new Guid("9b5255b1-2067-4dc5-becb-2ed3657e2673"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasReportedText, Localized._markStudyasReportedName);
		/// <summary>
		/// Mark the current study as Reviewed.
		/// </summary>
		private static RoutedHrsCommand _markStudyasReviewed = new RoutedHrsCommand(new Guid("31aeebb5-3e53-4490-adf4-8c285cf7f9c4"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasReviewedText, Localized._markStudyasReviewedName);
		/// <summary>
		/// Mark the current study as Transcribed.
		/// </summary>
		private static RoutedHrsCommand _markStudyasTranscribed = new RoutedHrsCommand(new Guid("ce583bdc-f3b0-48cc-ab53-c67dfd1a79b9"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasTranscribedText, Localized._markStudyasTranscribedName);
		/// <summary>
		/// Mark the current study as Needing Over Read.
		/// </summary>
		private static RoutedHrsCommand _markStudyasNeedingOverRead = new RoutedHrsCommand(new Guid("91b25de4-8001-4cac-a90a-3e6d33f9cfa6"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._markStudyasNeedingOverReadText, Localized._markStudyasNeedingOverReadName);
		/// <summary>
		/// Open a new tab to display an archived studies not in the Rulebase DB
		/// </summary>
		private static RoutedHrsCommand _openadearchivedStudy = new RoutedHrsCommand(new Guid("f9362bed-6229-4f84-8d35-e887dc5b5197"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._openadearchivedStudyText, Localized._openadearchivedStudyName);
		/// <summary>
		/// This command is triggered by a key press (KeyDownClass) and targets no view, like the
		/// other key-driven workflow commands in this class.
		/// </summary>
		private static RoutedHrsCommand _showUnreportedStudies = new RoutedHrsCommand(new Guid("3b5e82f4-94d0-441a-8f70-30684d075c25"), CommandCategories.Workflow, HrsCommandClassTypes.KeyDownClass, HrsCommandViewType.None, Localized._showUnreportedStudiesText, Localized._showUnreportedStudiesName);
		/// <summary>
		/// This Guid must stay different from the one in _changestudystatusbyexternalapp. Otherwise
		/// the two commands would have the same identity.
		/// </summary>
		private static RoutedHrsCommand _changestudystatusbyexternalapp1 = new RoutedHrsCommand(new Guid("4f86cef7-cc56-49cf-b4d8-b41af41a20a9"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._changestudystatusbyexternalapp1Text, Localized._changestudystatusbyexternalapp1Name);
		/// <summary>
		/// Save the study, return [UNATTENDED]
		/// </summary>
		private static RoutedHrsCommand _saveSPannotationreturn = new RoutedHrsCommand(new Guid("77e353ff-63c7-4483-940e-7dcb95980a46"), CommandCategories.Workflow, HrsCommandClassTypes.ExplicitClass, HrsCommandViewType.None, Localized._saveSPannotationreturnText, Localized._saveSPannotationreturnName);

		#endregion Private Fields
	}
}
