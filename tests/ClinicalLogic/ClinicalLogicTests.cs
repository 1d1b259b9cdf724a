/*
 * Tests AdvancedClinicalLogic: how it builds and orders socket groups, which policy object each
 * PolicyId returns, how its reset-group receiver marks messages, and how saved groupings come back
 * after data-contract deserialization. Each test runs inside a RecordingBroadcaster, whose
 * Receivers and Messages the assertions read. SavedLayout builds the saved XML by splicing a
 * serialized grouping collection into a serialized empty logic.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Threading;
using System.Xml;
using Valvaren.Hrs;
using Valvaren.Hrs.ClinicalLogic;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.ClinicalLogic
{
    // 018's MPR compare clinical logic: its socket groups, its policies by key and its saved
    // groupings; no view context is plugged (plugging makes WPF view controls).
    public class ClinicalLogicTests
    {
        // A view of a group as its messages name it.
        private sealed class GroupViewSource : MessageSource
        {
            /// <summary>
            /// Of the base arguments, the tests set only the ViewLinkId, which decides the group a
            /// message belongs to.
            /// </summary>
            public GroupViewSource(ViewLinkId viewLinkId) : base(Guid.NewGuid(), typeof(object), viewLinkId, null, null) { }
        }

        // The display protocol a clinical logic is attached to: no links, no scroll locations.
        private sealed class DisplayProtocolContext : IDisplayProtocolContext
        {
            /// <summary>
            /// LinkedViews is the only state here that holds an object, starting from an empty
            /// LinkedViewsCollection; every other state property returns null.
            /// </summary>
            private readonly IReadWriteState<LinkedViewsCollection> _linkedViews = new ReadWriteState<LinkedViewsCollection>(LinkedViewsCollection.Empty());
            public Guid Id { get; } = Guid.NewGuid();
            public IReadWriteState<PatientSpaceLocation> ScrollToPointLocation { get { return null; } }
            public IReadWriteState<PatientSpacePlane> LinkedScrollLocation { get { return null; } }
            public IReadOnlyState<double> LinkedScrollThresholdAngle { get { return null; } }
            public IReadWriteState<LinkedViewsCollection> LinkedViews { get { return _linkedViews; } }
            public IReadOnlyState<CrossReferenceLinesToShow> ShowCrossReferenceLines { get { return null; } }
            public IReadOnlyState<double> CrossReferenceThresholdAngle { get { return null; } }
            public IReadWriteState<ImmutableCollection<PatientSpacePlane>> CrossReferencePlanes { get { return null; } }
            public IReadOnlyState<ImmutableCollection<IFrameOfReference>> FramesOfReference { get { return null; } }
            public IReadWriteState<bool> DoNotAskMeAgainApplyRegistration { get { return null; } }
            public IReadOnlyState<bool> IsVisible { get { return null; } }
            public IReadOnlyState<bool> IsPointedAt { get { return null; } }
            public IReadOnlyState<Relevance> Relevance { get { return null; } }
            /// <summary>
            /// CurrentDispatcher gives the dispatcher of the calling test thread, creating one if
            /// that thread has none.
            /// </summary>
            public Dispatcher Dispatcher { get { return Dispatcher.CurrentDispatcher; } }
            public ExtensionDataObject ExtensionData { get; set; }
            /// <summary>
            /// Handlers added here are dropped, and nothing is ever raised.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
        }

        [Fact]
        public void ASocketGroupForMprAndVRViewTypesHoldsTheSocketsAskedFor()
        {
            using (new RecordingBroadcaster())
            {
                var clinicalLogic = new AdvancedClinicalLogic();
                // The view types are passed with VR first, so the assertion below shows the group
                // reorders them.
                var group = clinicalLogic.CreateSocketGroup(new[] { ViewTypes.VRColor, ViewTypes.MprAxial, ViewTypes.MprSagittal });

                // Sockets come in family order (MPR, then VR), each empty and named for its group.
                Assert.Equal(new[] { ViewTypes.MprAxial, ViewTypes.MprSagittal, ViewTypes.VRColor }, group.Sockets.Select(s => s.ViewType));
                Assert.All(group.Sockets, s => Assert.Null(s.ViewContext));
                // The first socket, the axial MPR one, is expected to be named "AX 1".
                Assert.Equal("AX 1", group.Sockets[0].Name);
                // A subset of the group's view types counts as contained; a view type outside the
                // group does not.
                Assert.True(group.ContainsSockets(new[] { ViewTypes.MprSagittal, ViewTypes.VRColor }));
                Assert.False(group.ContainsSockets(new[] { ViewTypes.Spr }));
                Assert.Same(group, clinicalLogic.SocketGroups.Single());

                // An empty group is dropped when the next one is made; a view type no socket family
                // takes is refused.
                clinicalLogic.CreateSocketGroup(new[] { ViewTypes.Spr });
                // The first group's sockets have no view context, so it counts as empty and is
                // gone after the Spr group is made.
                Assert.DoesNotContain(group, clinicalLogic.SocketGroups);
                Assert.Throws<ArgumentException>(() => clinicalLogic.CreateSocketGroup(new[] { ViewTypes.Blank }));
            }
        }

        [Fact]
        public void EachCallersPolicyKeyReachesThePolicyItMeans()
        {
            using (var broadcaster = new RecordingBroadcaster())
            {
                IClinicalLogic clinicalLogic = new AdvancedClinicalLogic();

                // 029's layout and 3D commands, 029's SPR commands, 034's drag and drop, 021's synchronizer.
                Assert.Same(clinicalLogic.GetPolicy(PolicyId.CopyToGroup), clinicalLogic.GetPolicy(PolicyId.Layout));
                Assert.Same(clinicalLogic.GetPolicy(PolicyId.CopyToGroup), clinicalLogic.GetPolicy(PolicyId.CopyToApplyGroup));
                Assert.Same(clinicalLogic.GetPolicy(PolicyId.FloatingDisplayAreaLayout), clinicalLogic.GetPolicy(PolicyId.CopyToApplyGroupIfFloating));
                // The floating layout key gives a different object from the copy-to-group one, yet
                // it still implements ICopyToGroupPolicy.
                Assert.NotSame(clinicalLogic.GetPolicy(PolicyId.CopyToGroup), clinicalLogic.GetPolicy(PolicyId.FloatingDisplayAreaLayout));
                Assert.IsAssignableFrom<ICopyToGroupPolicy>(clinicalLogic.GetPolicy(PolicyId.FloatingDisplayAreaLayout));
                Assert.IsAssignableFrom<ICopy2DPresentationValuesPolicy>(clinicalLogic.GetPolicy(PolicyId.Copy2DPresentationValues));
                Assert.IsAssignableFrom<ICopyLegacyDisplayProtocolValuesPolicy>(clinicalLogic.GetPolicy(PolicyId.CopyLegacyDisplayProtocolValuesPolicy));
                // A key with no policy behind it gives null rather than an exception.
                Assert.Null(clinicalLogic.GetPolicy(PolicyId.ShowClipOnly));

                // The group reset reaches the views of that group only, as the reset every view type reads.
                var group = clinicalLogic.CreateSocketGroup(new[] { ViewTypes.MprAxial, ViewTypes.VRColor });
                ((IResetGroupPolicy)clinicalLogic.GetPolicy(PolicyId.ResetGroupPolicy)).Apply(group);
                // The receiver that the reset registered is taken as the last one the broadcaster
                // recorded.
                var receiver = broadcaster.Receivers.Last();
                // The id a view of this group carries: the logic's InstanceId combined with the
                // group's id.
                var groupId = new UniqueGroupId(((AdvancedClinicalLogic)clinicalLogic).InstanceId, group.Id);

                var inGroup = new Message<ViewInitializeMessage>(new ViewInitializeMessage(new GroupViewSource(new ViewLinkId(groupId, 1))));
                receiver.PreviewMessage(inGroup);
                // Previewing a message from a view of the group adds exactly one
                // PolicyMessageExtension, which names ResetView.
                var policy = inGroup.Extensions.OfType<PolicyMessageExtension>().Single();
                Assert.Equal(PolicyId.ResetView, policy.PolicyId);

                // Same InstanceId but a fresh group Guid, so this view belongs to no group the
                // reset was applied to.
                var otherGroup = new Message<ViewInitializeMessage>(new ViewInitializeMessage(new GroupViewSource(new ViewLinkId(((AdvancedClinicalLogic)clinicalLogic).InstanceId, Guid.NewGuid(), 1))));
                receiver.PreviewMessage(otherGroup);
                Assert.Empty(otherGroup.Extensions);
            }
        }

        // A saved layout: the clinical logic's contract holding the groupings of one group.
        private static string SavedLayout(Guid groupId)
        {
            // Two groupings share the given group id, one coronal MPR and one VR MIP.
            var groupings = new Collection<ViewContextGrouping>
            {
                new ViewContextGrouping(groupId, ViewTypes.MprCoronal, null),
                new ViewContextGrouping(groupId, ViewTypes.VRMIP, null)
            };
            var serializer = new DataContractSerializer(typeof(AdvancedClinicalLogic));
            var saved = new StringWriter();
            using (var writer = XmlWriter.Create(saved))
            {
                serializer.WriteObject(writer, new AdvancedClinicalLogic());
            }
            var groupingsXml = new StringWriter();
            // The declaration is left out because the fragment is pasted into the middle of
            // another document, where a second XML declaration would make it unreadable.
            using (var writer = XmlWriter.Create(groupingsXml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                // The fragment is given the element name it replaces and the namespace the test
                // expects the logic's contract to use, so that ReadObject reads it as the
                // groupings member.
                new DataContractSerializer(typeof(Collection<ViewContextGrouping>), "ViewContextGroupings", "http://schemas.example/Valvaren.Hrs/2009/08").WriteObject(writer, groupings);
            }
            var xml = saved.ToString();
            // The empty collection written by the logic is replaced from the start of its tag
            // through the next '>'. If the tag is missing, root is -1 and Substring throws, so the
            // test fails here.
            var root = xml.IndexOf("<ViewContextGroupings", StringComparison.Ordinal);
            var end = root < 0 ? -1 : xml.IndexOf('>', root);
            xml = xml.Substring(0, root) + groupingsXml + xml.Substring(end + 1);

            return xml;
        }

        [Fact]
        public void ASavedGroupingBecomesASocketGroupOnceTheLayoutIsAttached()
        {
            var groupId = Guid.NewGuid();
            // Reads the spliced XML back through the same contract type that wrote the empty
            // logic.
            var loaded = (AdvancedClinicalLogic)new DataContractSerializer(typeof(AdvancedClinicalLogic)).ReadObject(XmlReader.Create(new StringReader(SavedLayout(groupId))));

            // The groupings become a group once the logic is attached to its display protocol.
            using (new RecordingBroadcaster())
            {
                // Setting the display protocol context is the step that turns the loaded groupings
                // into a socket group.
                loaded.DisplayProtocolContext = new DisplayProtocolContext();
                var group = loaded.SocketGroups.Single();
                // The sockets keep the order of the saved groupings: coronal, then VR MIP.
                Assert.Equal(new[] { ViewTypes.MprCoronal, ViewTypes.VRMIP }, group.Sockets.Select(s => s.ViewType));
                // The new group gets an id of its own, not the saved one.
                Assert.NotEqual(groupId, group.Id);
            }
        }
    }
}
