/*
 * Serializable building blocks for address layouts: a size, and a field with its name, label,
 * width, row and flags. Flags are kept as 1 or 0 ints, and members marked EmitDefaultValue =
 * false, such as a zero flag or row 0, are left out by serializers that honour these attributes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RaldaNo.TelreVio
{
	[DataContract]
	public class MapElementSize
	{
		[DataMember(Order = 1)]
		public int Value { get; set; }

		[DataMember(Order = 2, EmitDefaultValue = false)]
		public int InPercentage { get; set; }

		/// <summary>
		/// InPercentage 1 means Value is a percentage, so 70 means 70%. InPercentage 0 means Value
		/// is not a percentage.
		/// </summary>
		public MapElementSize(int value, bool inPercentage = false)
		{
			Value = value;
			InPercentage = inPercentage ? 1 : 0;
		}
	}

	[DataContract]
	public class MapElement
	{
		[DataMember(Order = 1)]
		public string Name { get; set; }

		[DataMember(Order = 2)]
		public string DisplayName { get; set; }

		[DataMember(Order = 3)]
		public MapElementSize Width { get; set; }

		[DataMember(Order = 4, EmitDefaultValue = false)]
		public int Row { get; set; }

		[DataMember(Order = 5, EmitDefaultValue = false)]
		public int IsReadonly { get; set; }

		[DataMember(Order = 6, EmitDefaultValue = false)]
		public int IsMandatory { get; set; }

		[DataMember(Order = 7, EmitDefaultValue = false)]
		public int ViewOnly { get; set; }

		[DataMember(Order = 8, EmitDefaultValue = false)]
		public List<string> PredefinedValues { get; set; }

		/// <summary>
		/// Each bool argument becomes 1 or 0. Row defaults to 0, the first row.
		/// </summary>
		public MapElement(string name, string displayName, MapElementSize width, int row = 0, bool isReadOnly = false, bool isMandatory = false, bool viewOnly = false, List<string> predefinedValues = null)
		{
			Name = name;
			DisplayName = displayName;
			Width = width;
			Row = row;
			IsReadonly = isReadOnly ? 1 : 0;
			IsMandatory = isMandatory ? 1 : 0;
			ViewOnly = viewOnly ? 1 : 0;
			PredefinedValues = predefinedValues;
		}
	}
}
