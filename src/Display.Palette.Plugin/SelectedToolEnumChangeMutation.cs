/*
 * Upgrades persisted XML by adding a ZoomRectangularSelection member to the selected-tool
 * enumeration. MutateForward finds the first DataTypeReferenceTable and visits the parent of each
 * EnumerationMember inside it. A parent is changed only when its descendants carry exactly the
 * nineteen names below, in order; the new member is then inserted after the last of them. Backward
 * mutation is not supported.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.DynamicProperties;

namespace NationalInstruments.VisionCommon
{
	/// <summary>
	/// Mutates the enum choice for which the selected tool is (passed in as a parameter to a static VI in palette control).
	/// The new enum has extra value for ZoomRectangularSelection.
	/// </summary>
	public class SelectedToolEnumChangeMutation : IXmlMutation
	{
		private static readonly string PlatformFrameworkNamespace = "http://www.ni.com/PlatformFramework";

		private static readonly MutationAttributes _mutationAttributes = MutationAttributes.PersistFile;

		/// <summary>
		/// Expected member names in stored order; both the match test and the insertion index
		/// depend on this order and length.
		/// </summary>
		private readonly string[] _selectedToolEnum =
		{
			"None",
			"ZoomIn",
			"ZoomOut",
			"ZoomToOneHundred",
			"ZoomToFit",
			"Selection",
			"Pan",
			"PointROI",
			"LineROI",
			"RectangleROI",
			"RotatedRectangleROI",
			"PolylineROI",
			"ClosedPolylineROI",
			"FreehandROI",
			"ClosedFreehandROI",
			"EllipseROI",
			"AnnulusROI",
			"ClearROI",
			"SaveImage"
		};

		public SelectedToolEnumChangeMutation(Version version, DateTime dateAdded)
		{
			Version = version;
			DateAdded = dateAdded;
			Attributes = _mutationAttributes;
		}

		public MutationAttributes Attributes { get; private set; }
		public Version Version { get; private set; }
		public DateTime DateAdded { get; private set; }

		public bool MutateBackward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
		{
			throw new NotSupportedException();
		}

		public bool MutateForward(ref XElement rootElement, out IDictionary<string, Version> addedNamespaces)
		{
			addedNamespaces = null;
			var hasMutated = false;

			// Only the first DataTypeReferenceTable is examined; if there is none, the method
			// reports no change.
			var dataTypeTableReference = rootElement.Descendants(XName.Get("DataTypeReferenceTable", PlatformFrameworkNamespace)).FirstOrDefault();
			if (dataTypeTableReference != null)
			{
				hasMutated = MutateSelectedToolEnumType(dataTypeTableReference);
			}

			return hasMutated;
		}

		private bool MutateSelectedToolEnumType(XElement dataTypeTableReference)
		{
			var hasMutated = false;

			foreach (var enumMember in dataTypeTableReference.Descendants(XName.Get("EnumerationMember", PlatformFrameworkNamespace)))
			{
				// A parent is visited once per member, but after the first insertion it has 20
				// descendants, so later checks on it return false.
				hasMutated |= ChangeValuesIfSelectedToolEnumType(enumMember.Parent);
			}

			return hasMutated;
		}

		private bool ChangeValuesIfSelectedToolEnumType(XElement parsedEnum)
		{
			var enumDescendants = parsedEnum.Descendants();

			if (IsSelectedToolEnumType(parsedEnum))
			{
				var addedEnumMember = new XElement(XName.Get("EnumerationMember", PlatformFrameworkNamespace));
				addedEnumMember.SetAttributeValue("Value", (int)ToolbarTool.ZoomRectangularSelection);
				addedEnumMember.SetAttributeValue("Name", "ZoomRectangularSelection");

				// ElementAt(18) is the nineteenth descendant, which for a matching enum is
				// "SaveImage", so the new member goes last.
				enumDescendants.ElementAt(_selectedToolEnum.Length - 1).AddAfterSelf(addedEnumMember);

				return true;
			}

			return false;
		}

		private bool IsSelectedToolEnumType(XElement parsedEnum)
		{
			var stringValuesThatMatchCount = 0;
			var parsedEnumLength = 0;
			var selectedToolEnumLength = _selectedToolEnum.Length;

			foreach (var element in parsedEnum.Descendants())
			{
				parsedEnumLength++;
				var name = element.Attribute("Name")?.Value;

				// A name is matched only against the next expected entry; any extra or
				// out-of-order element still increases parsedEnumLength, so the final test fails.
				if (stringValuesThatMatchCount < selectedToolEnumLength && _selectedToolEnum[stringValuesThatMatchCount].Equals(name))
				{
					stringValuesThatMatchCount++;
				}
			}

			return stringValuesThatMatchCount == _selectedToolEnum.Length && stringValuesThatMatchCount == parsedEnumLength;
		}
	}
}
