using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects.Annotations;

namespace Valvaren.Hrs.DomainObjects.IP {
	/// <summary>
	/// PatientOrientationLabelsProvider: the labels of a plane's four edges, read
	/// from the IPP mapper (all directions an edge points to, or only the strongest).
	/// </summary>
	public sealed partial class PatientOrientationLabelsProvider {
		internal unsafe PatientOrientationLabelsProvider(double angle) {
			_angle = angle;
			_ippMapper = new msclr.com.IPPMapper(null);
			_dicomAttrCollection = new msclr.com.DicomAttrCollection(null);
		}

		public PatientOrientationLabels GetLabels(AnnotationPlane annotationPlane) {
			return GetLabels(annotationPlane, false);
		}

		public PatientOrientationLabels GetStandardLabels(AnnotationPlane annotationPlane) {
			return GetLabels(annotationPlane, true);
		}

		private unsafe PatientOrientationLabels GetLabels(AnnotationPlane annotationPlane, bool strongestOnly) {
			tagSRenterixIPPImageOrientation orientation;
			Convert(annotationPlane, &orientation);
			int[] right, bottom;
			IPP.IRenterixIPPMapper mapper;
			mapper.GetDirections(&orientation, _angle, strongestOnly, out right, out bottom);
			return new PatientOrientationLabels(Label(right, true), Label(bottom, true), Label(right, false), Label(bottom, false));
		}

		/// <summary>An edge's label: its directions' letters, or their opposites for the left and top edges; oblique edges are cautions.</summary>
		private static PatientOrientationLabel Label(int[] directions, bool opposite) {
			const string letters = "?RLHFAP";
			List<PatientOrientation> orientations = new List<PatientOrientation>();
			string label = string.Empty;
			foreach (int direction in directions) {
				int value = opposite ? direction + (direction % 2 == 1 ? 1 : -1) : direction;
				orientations.Add((PatientOrientation)value);
				label += letters[value];
			}
			return new PatientOrientationLabel(label, orientations, directions.Length > 1);
		}
	}
}
