using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using NationalInstruments.Composition;
using NationalInstruments.Controls;
using NationalInstruments.Controls.Shell;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.Design;
using NationalInstruments.Shell;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using Color = System.Windows.Media.Color;

namespace NationalInstruments.VisionCommon
{
	/// <summary>
	/// Custom commands for DisplayControlModel
	/// </summary>
	public static class DisplayControlCommands
	{
		/// <summary>
		/// Contains localized label strings for DisplayControl shell commands.
		/// </summary>
		public static class DisplayCommandsStrings
		{
			/// <summary>
			/// Gets the Parts group label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_PartsGroupLabel = Display.Models.LocalizedStrings.RightRailPartsGroupLabel;

			/// <summary>
			/// Gets the ROI group label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_ROIGroupLabel = Display.Models.LocalizedStrings.RightRailROIGroupLabel;

			/// <summary>
			/// Gets the Display group label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_DisplayGroupLabel = Display.Models.LocalizedStrings.RightRailDisplayGroupLabel;

			/// <summary>
			/// Gets the Palette And 16 Bit Display Mapping group label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_PaletteAnd16BitDisplayMappingGroupLabel = Display.Models.LocalizedStrings.RightRailPaletteAnd16BitDisplayMappingGroupLabel;

			/// <summary>
			/// Gets the Horizontal Scrollbar Visibility label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_HorizontalScrollbarVisibilityLabel = Display.Models.LocalizedStrings.RightRailHorizontalScrollbarVisibilityLabel;

			/// <summary>
			/// Gets the Vertical Scrollbar Visibility label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_VerticalScrollbarVisibilityLabel = Display.Models.LocalizedStrings.RightRailVerticalScrollbarVisibilityLabel;

			/// <summary>
			/// Gets the Background Solid Fill Color label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundSolidFillColorLabel = Display.Models.LocalizedStrings.RightRailBackgroundSolidFillColorLabel;

			/// <summary>
			/// Gets the Background Fill Style label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundFillStyleLabel = Display.Models.LocalizedStrings.RightRailBackgroundFillStyleLabel;

			/// <summary>
			/// Gets the Background Hatch Style label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleLabel = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleLabel;

			/// <summary>
			/// Gets the Background Hatch Foreground Color label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchForegroundColorLabel = Display.Models.LocalizedStrings.RightRailBackgroundHatchForegroundColorLabel;

			/// <summary>
			/// Gets the Background Hatch Background Color label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchBackgroundColorLabel = Display.Models.LocalizedStrings.RightRailBackgroundHatchBackgroundColorLabel;

			/// <summary>
			/// Gets the None label in the parameter of the Background Fill Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundFillStyleParameter_Default = Display.Models.LocalizedStrings.RightRailBackgroundFillStyleParameter_Default;

			/// <summary>
			/// Gets the Solid Fill label in the parameter of the Background Fill Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundFillStyleParameter_Solid = Display.Models.LocalizedStrings.RightRailBackgroundFillStyleParameter_Solid;

			/// <summary>
			/// Gets the Hatch Fill label in the parameter of the Background Fill Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundFillStyleParameter_Hatch = Display.Models.LocalizedStrings.RightRailBackgroundFillStyleParameter_Hatch;

			/// <summary>
			/// Gets the Horizontal label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_Horizontal = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_Horizontal;

			/// <summary>
			/// Gets the Vertical label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_Vertical = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_Vertical;

			/// <summary>
			/// Gets the Forward Diagonal label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_ForwardDiagonal = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_ForwardDiagonal;

			/// <summary>
			/// Gets the Backward Diagonal label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_BackwardDiagonal = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_BackwardDiagonal;

			/// <summary>
			/// Gets the Cross label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_Cross = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_Cross;

			/// <summary>
			/// Gets the Diagonal Cross label in the parameter of the Background Hatch Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_BackgroundHatchStyleParameter_DiagonalCross = Display.Models.LocalizedStrings.RightRailBackgroundHatchStyleParameter_DiagonalCross;

			/// <summary>
			/// Gets the Palette Style label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaletteStyleLabel = Display.Models.LocalizedStrings.RightRailPaletteStyleLabel;

			/// <summary>
			/// Gets the Gray label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Gray = Display.Models.LocalizedStrings.PaleteStyleParameterGray;

			/// <summary>
			/// Gets the Binary label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Binary = Display.Models.LocalizedStrings.PaleteStyleParameterBinary;

			/// <summary>
			/// Gets the Gradient label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Gradient = Display.Models.LocalizedStrings.PaleteStyleParameterGradient;

			/// <summary>
			/// Gets the Rainbow label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Rainbow = Display.Models.LocalizedStrings.PaleteStyleParameterRainbow;

			/// <summary>
			/// Gets the Temperature label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Temperature = Display.Models.LocalizedStrings.PaleteStyleParameterTemperature;

			/// <summary>
			/// Gets the User label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_User = Display.Models.LocalizedStrings.PaleteStyleParameterUser;

			/// <summary>
			/// Gets the Binary 16 Bit label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Binary16Bit = Display.Models.LocalizedStrings.PaleteStyleParameterBinary16Bit;

			/// <summary>
			/// Gets the Gradient 16 Bit label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Gradient16Bit = Display.Models.LocalizedStrings.PaleteStyleParameterGradient16Bit;

			/// <summary>
			/// Gets the Rainbow 16 Bit label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Rainbow16Bit = Display.Models.LocalizedStrings.PaleteStyleParameterRainbow16Bit;

			/// <summary>
			/// Gets the Temperature 16 Bit label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_Temperature16Bit = Display.Models.LocalizedStrings.PaleteStyleParameterTemperature16Bit;

			/// <summary>
			/// Gets the User 16 Bit label in the parameter of the Palette Style command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PaleteStyleParameter_User16Bit = Display.Models.LocalizedStrings.PaleteStyleParameterUser16Bit;

			/// <summary>
			/// Gets the Sixteen Bit Conversion Method label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodLabel = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodLabel;

			/// <summary>
			/// Gets the Default label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_Default = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterDefault;

			/// <summary>
			/// Gets the Most Significant Bits label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_MostSignificantBits = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterMostSignificantBits;

			/// <summary>
			/// Gets the Full Dynamic label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_FullDynamic = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterFullDynamic;

			/// <summary>
			/// Gets the Downshift label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_Downshift = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterDownshift;

			/// <summary>
			/// Gets the Given Range label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_GivenRange = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterGivenRange;

			/// <summary>
			/// Gets the Ninety Percent Dynamic label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_NinetyPercentDynamic = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterNinetyPercentDynamic;

			/// <summary>
			/// Gets the Given Percentage Range label in the parameter of the Sixteen Bit Conversion Method command in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SixteenBitConversionMethodParameter_GivenPercentageRange = Display.Models.LocalizedStrings.RightRailSixteenBitConversionMethodParameterGivenPercentageRange;

			/// <summary>
			/// Gets the Apply Mapping When Bit Depth Zero label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ApplyMappingWhenBitDepthZeroLabel = Display.Models.LocalizedStrings.RightRailApplyMappingWhenBitDepthZeroLabel;

			/// <summary>
			/// Gets the Downshift MSB label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_DownshiftMSBLabel = Display.Models.LocalizedStrings.RightRailDownshiftMSBLabel;

			/// <summary>
			/// Gets the Downshift LSB label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_DownshiftLSBLabel = Display.Models.LocalizedStrings.RightRailDownshiftLSBLabel;

			/// <summary>
			/// Gets the Range Map To Zero label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_RangeMapToZeroLabel = Display.Models.LocalizedStrings.RightRailRangeMapToZeroLabel;

			/// <summary>
			/// Gets the Range Map To 255 label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_RangeMapTo255Label = Display.Models.LocalizedStrings.RightRailRangeMapTo255Label;

			/// <summary>
			/// Gets the Percentage Range Map To Zero label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PercentageRangeMapToZeroLabel = Display.Models.LocalizedStrings.RightRailPercentageRangeMapToZeroLabel;

			/// <summary>
			/// Gets the Percentage Range Map To 255 label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_PercentageRangeMapTo255Label = Display.Models.LocalizedStrings.RightRailPercentageRangeMapTo255Label;

			/// <summary>
			/// Gets the ROI Color label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ROIColorLabel = Display.Models.LocalizedStrings.RightRailROIColorLabel;

			/// <summary>
			/// Gets the ROI Grid Size X label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ROIGridSizeXLabel = Display.Models.LocalizedStrings.RightRailROIGridSizeXLabel;

			/// <summary>
			/// Gets the ROI Grid Size Y label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ROIGridSizeYLabel = Display.Models.LocalizedStrings.RightRailROIGridSizeYLabel;

			/// <summary>
			/// Gets the Clear ROI label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ClearROILabel = Display.Models.LocalizedStrings.ClearROILabel;

			/// <summary>
			/// Gets the Save Image label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_SaveImageLabel = Display.Models.LocalizedStrings.SaveImageLabel;

			/// <summary>
			/// Gets the Show Toolbar part label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ShowToolbarPartLabel = Display.Models.LocalizedStrings.RightRailShowToolbarPartLabel;

			/// <summary>
			/// Gets the Lock Toolbar part label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_LockToolbarPartLabel = Display.Models.LocalizedStrings.RightRailLockToolbarPartLabel;

			/// <summary>
			/// Gets the Show ImageInformation part label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_ShowImageInformationPartLabel = Display.Models.LocalizedStrings.RightRailShowImageInformationPartLabel;

			/// <summary>
			/// Gets the Lock ImageInformation part label in the Visual Editor right rail
			/// </summary>
			public static readonly string RightRail_Setting_LockImageInformationPartLabel = Display.Models.LocalizedStrings.RightRailLockImageInformationPartLabel;
		}

		/// <summary>
		/// Gets the Parts group command.
		/// </summary>
		public static readonly ICommandEx PartsGroupCommand = new ShellRelayCommand()
		{
			UniqueId = "NI.VisionCommon:PartsGroupCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_PartsGroupLabel,
		};

		/// <summary>
		/// Gets the ROI group command.
		/// </summary>
		public static readonly ICommandEx ROIGroupCommand = new ShellRelayCommand()
		{
			UniqueId = "NI.VisionCommon:ROIGroupCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_ROIGroupLabel,
		};

		/// <summary>
		/// Gets the Display group command.
		/// </summary>
		public static readonly ICommandEx DisplayGroupCommand = new ShellRelayCommand()
		{
			UniqueId = "NI.VisionCommon:DisplayGroupCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_DisplayGroupLabel,
		};

		/// <summary>
		/// Gets the Palette And 16 Bit Display Mapping group command.
		/// </summary>
		public static readonly ICommandEx PaletteAnd16BitDisplayMappingGroupCommand = new ShellRelayCommand()
		{
			UniqueId = "NI.VisionCommon:PaletteAnd16BitDisplayMappingGroupCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_PaletteAnd16BitDisplayMappingGroupLabel,
		};

		/// <summary>
		/// Gets the PartsLayoutCommand command
		/// </summary>
		public static readonly ICommandEx PartsLayoutCommand = new ShellRelayCommand() { UniqueId = "NI.VisionCommon.DisplayControlCommands:PartsLayoutCommand" };

		private static bool CanSetHorizontalScrollbarVisibility(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// First() throws InvalidOperationException on an empty selection. A selected element
			// of another model type disables the command.
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;
			((ICheckableCommandParameter)parameter).IsChecked = displayModel.HorizontalScrollbarVisibility;
			return true;
		}

		/// <summary>
		/// Gets the HorizontalScrollbarVisibility command
		/// </summary>
		public static readonly ICommandEx HorizontalScrollbarVisibilityCommand = new ShellRelayCommand(SetHorizontalScrollbarVisibility, CanSetHorizontalScrollbarVisibility)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:HorizontalScrollbarVisibilityCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_HorizontalScrollbarVisibilityLabel,
			UIType = "checkBox"
		};

		private static void SetHorizontalScrollbarVisibility(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The checked state is read before the model check, so it is taken even when nothing
			// is changed.
			bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The list holds only the first selected display, so with several selected, only that
			// one changes.
			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change horizontal scrollbar visibility",
				model =>
				{
					model.HorizontalScrollbarVisibility = isChecked;
				});
		}

		private static bool CanSetVerticalScrollbarVisibility(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// This copies the stored visibility into the check box before enabling it.
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;
			((ICheckableCommandParameter)parameter).IsChecked = displayModel.VerticalScrollbarVisibility;
			return true;
		}

		/// <summary>
		/// Gets the VerticalScrollbarVisibility command
		/// </summary>
		public static readonly ICommandEx VerticalScrollbarVisibilityCommand = new ShellRelayCommand(SetVerticalScrollbarVisibility, CanSetVerticalScrollbarVisibility)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:VerticalScrollbarVisibilityCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_VerticalScrollbarVisibilityLabel,
			UIType = "checkBox"
		};

		private static void SetVerticalScrollbarVisibility(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// Only the first selected display is changed, within one named transaction.
			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change Vertical scrollbar visibility",
				model =>
				{
					model.VerticalScrollbarVisibility = isChecked;
				});
		}

		/// <summary>
		/// The None value is shown with the Default label.
		/// </summary>
		private static readonly ICommandParameter BackgroundFillStyleCommandParameter = new ChoiceCommandParameter()
		{
			Choices = new ChoiceCommandParameterChoice[]
			{
				new ChoiceCommandParameterChoice(BackgroundFillStyle.None, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundFillStyleParameter_Default),
				new ChoiceCommandParameterChoice(BackgroundFillStyle.SolidFill, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundFillStyleParameter_Solid),
				new ChoiceCommandParameterChoice(BackgroundFillStyle.HatchFill, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundFillStyleParameter_Hatch),
			}
		};

		/// <summary>
		/// The fill style is enabled for any display model, and it decides whether the hatch style
		/// command is enabled.
		/// </summary>
		private static bool CanSetBackgroundFillStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ChoiceCommandParameter)parameter).Chosen = displayModel.BackgroundFillStyle;
			return true;
		}

		private static void SetBackgroundFillStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The unboxing cast needs Chosen to hold a BackgroundFillStyle. Switching to HatchFill
			// enables the hatch style command.
			BackgroundFillStyle fillStyle = (BackgroundFillStyle)((ChoiceCommandParameter)parameter).Chosen;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change Background Fill Style",
				model =>
				{
					model.BackgroundFillStyle = fillStyle;
				});
		}

		/// <summary>
		/// Gets the BackgroundFillStyle command
		/// </summary>
		public static readonly ICommandEx BackgroundFillStyleCommand = new ShellCommandInstance(new ShellRelayCommand(SetBackgroundFillStyle, CanSetBackgroundFillStyle)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:BackgroundFillStyleCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_BackgroundFillStyleLabel,
		},
			BackgroundFillStyleCommandParameter);

		/// <summary>
		/// These offer the same six styles that HatchBrushes.Create draws.
		/// </summary>
		private static readonly ICommandParameter BackgroundHatchStyleCommandParameter = new ChoiceCommandParameter()
		{
			Choices = new ChoiceCommandParameterChoice[]
			{
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.Horizontal, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_Horizontal),
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.Vertical, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_Vertical),
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.ForwardDiagonal, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_ForwardDiagonal),
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.BackwardDiagonal, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_BackwardDiagonal),
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.Cross, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_Cross),
				new ChoiceCommandParameterChoice(BackgroundHatchStyle.DiagonalCross, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleParameter_DiagonalCross),
			}
		};

		/// <summary>
		/// A selected element that isn't a DisplayControlModel disables the hatch style command.
		/// </summary>
		private static bool CanSetBackgroundHatchStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ChoiceCommandParameter)parameter).Chosen = displayModel.BackgroundHatchStyle;
			// The stored hatch style is shown even while disabled, and the command is enabled only
			// under HatchFill.
			return displayModel.BackgroundFillStyle == BackgroundFillStyle.HatchFill;
		}

		private static void SetBackgroundHatchStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The unboxing cast needs Chosen to hold a BackgroundHatchStyle; any other type throws
			// InvalidCastException.
			BackgroundHatchStyle hatchStyle = (BackgroundHatchStyle)((ChoiceCommandParameter)parameter).Chosen;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change Background Hatch Style",
				model =>
				{
					model.BackgroundHatchStyle = hatchStyle;
				});
		}

		/// <summary>
		/// Gets the BackgroundHatchStyle command
		/// </summary>
		public static readonly ICommandEx BackgroundHatchStyleCommand = new ShellCommandInstance(
			new ShellRelayCommand(SetBackgroundHatchStyle, CanSetBackgroundHatchStyle)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:BackgroundHatchStyleCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_BackgroundHatchStyleLabel,
		},
			BackgroundHatchStyleCommandParameter);

		/// <summary>
		/// Gets the BackgroundSolidFillColor command
		/// </summary>
		public static readonly ICommandEx BackgroundSolidFillColorCommand = new ShellRelayCommand(SetBackgroundSolidFillColor, CanSetBackgroundSolidFillColor)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:BackgroundSolidFillColorCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_BackgroundSolidFillColorLabel
		};

		/// <summary>
		/// Gets the BackgroundHatchForegroundColor command
		/// </summary>
		public static readonly ICommandEx BackgroundHatchForegroundColorCommand = new ShellRelayCommand(SetBackgroundHatchForegroundColor, CanSetBackgroundHatchForegroundColor)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:BackgroundHatchForegroundColorCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_BackgroundHatchForegroundColorLabel
		};

		/// <summary>
		/// Gets the BackgroundHatchBackgroundColor command
		/// </summary>
		public static readonly ICommandEx BackgroundHatchBackgroundColorCommand = new ShellRelayCommand(SetBackgroundHatchBackgroundColor, CanSetBackgroundHatchBackgroundColor)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:BackgroundHatchBackgroundColorCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_BackgroundHatchBackgroundColorLabel
		};

		/// <summary>
		/// PaletteType.Spectral carries the Gradient label. The last five choices are the types
		/// IsSixteenBitPalette treats as 16-bit.
		/// </summary>
		private static readonly ICommandParameter PaletteStyleCommandParameter = new ChoiceCommandParameter()
		{
			Choices = new ChoiceCommandParameterChoice[]
			{
				new ChoiceCommandParameterChoice(PaletteType.Gray, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Gray),
				new ChoiceCommandParameterChoice(PaletteType.Binary, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Binary),
				new ChoiceCommandParameterChoice(PaletteType.Spectral, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Gradient),
				new ChoiceCommandParameterChoice(PaletteType.Rainbow, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Rainbow),
				new ChoiceCommandParameterChoice(PaletteType.Temperature, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Temperature),
				new ChoiceCommandParameterChoice(PaletteType.User, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_User),
				new ChoiceCommandParameterChoice(PaletteType.Binary16Bit, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Binary16Bit),
				new ChoiceCommandParameterChoice(PaletteType.Gradient16Bit, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Gradient16Bit),
				new ChoiceCommandParameterChoice(PaletteType.Rainbow16Bit, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Rainbow16Bit),
				new ChoiceCommandParameterChoice(PaletteType.Temperature16Bit, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_Temperature16Bit),
				new ChoiceCommandParameterChoice(PaletteType.User16Bit, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_PaleteStyleParameter_User16Bit),
			}
		};

		/// <summary>
		/// The palette can be chosen for any display model, whatever its other settings.
		/// </summary>
		private static bool CanSetPaletteStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ChoiceCommandParameter)parameter).Chosen = displayModel.Palette;
			return true;
		}

		private static void SetPaletteStyle(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// Choosing one of the 16-bit types disables the conversion method, apply-when-zero and
			// all range and downshift commands, because their CanSet methods check
			// IsSixteenBitPalette.
			PaletteType paletteStyle = (PaletteType)((ChoiceCommandParameter)parameter).Chosen;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change palette style",
				model =>
				{
					model.Palette = paletteStyle;
				});
		}

		/// <summary>
		/// Gets the PaletteStyle command
		/// </summary>
		public static readonly ICommandEx PaletteStyleCommand = new ShellCommandInstance(new ShellRelayCommand(SetPaletteStyle, CanSetPaletteStyle)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:PaletteStyleCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_PaletteStyleLabel,
		},
			PaletteStyleCommandParameter);

		/// <summary>
		/// This shows the stored grid size, which is a uint to match the UInt32 numeric box.
		/// </summary>
		private static bool CanSetROIGridSizeX(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.ROIGridSizeX;
			return true;
		}

		private static void SetROIGridSizeX(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// Unboxing requires a boxed uint exactly; an int or any other type throws
			// InvalidCastException.
			uint gridSize = (uint)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change ROI Grid Size X",
				model =>
				{
					model.ROIGridSizeX = gridSize;
				});
		}

		/// <summary>
		/// Gets the ROIGridSizeX command
		/// </summary>
		public static readonly ICommandEx ROIGridSizeXCommand = new ShellRelayCommand(SetROIGridSizeX, CanSetROIGridSizeX)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ROIGridSizeXCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ROIGridSizeXLabel,
		};

		/// <summary>
		/// This shows the stored grid size, which is a uint to match the UInt32 numeric box.
		/// </summary>
		private static bool CanSetROIGridSizeY(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.ROIGridSizeY;
			return true;
		}

		private static void SetROIGridSizeY(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// Unboxing requires a boxed uint exactly; an int or any other type throws
			// InvalidCastException.
			uint gridSize = (uint)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change ROI Grid Size Y",
				model =>
				{
					model.ROIGridSizeY = gridSize;
				});
		}

		/// <summary>
		/// Gets the ROIGridSizeY command
		/// </summary>
		public static readonly ICommandEx ROIGridSizeYCommand = new ShellRelayCommand(SetROIGridSizeY, CanSetROIGridSizeY)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ROIGridSizeYCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ROIGridSizeYLabel,
		};

		/// <summary>
		/// This replaces the descriptor with a new empty one that has four zero rectangle values
		/// and no contours.
		/// </summary>
		private static void ExecuteClearROI(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The descriptor is created once outside the lambda, so every affected model would
			// share this instance.
			Legacy.ROIDescriptor emptyROI = new Legacy.ROIDescriptor();
			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Delete all ROIs",
				model =>
				{
					model.ROIDescriptorData = emptyROI;
				});
		}

		/// <summary>
		/// Gets the ClearROI command
		/// </summary>
		public static readonly ICommandEx ClearROICommand = new ShellRelayCommand(ExecuteClearROI)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ClearROICommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ClearROILabel,
			UIType = "button",
		};

		private static readonly ICommandParameter SixteenBitConversionMethodCommandParameter = new ChoiceCommandParameter()
		{
			Choices = new ChoiceCommandParameterChoice[]
			{
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.Default, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_Default),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.MostSignificantBits, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_MostSignificantBits),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.FullDynamic, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_FullDynamic),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.Downshift, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_Downshift),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.GivenRange, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_GivenRange),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.NinetyPercentDynamic, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_NinetyPercentDynamic),
				new ChoiceCommandParameterChoice(DisplayMappingConversionMethodChoice.GivenPercentageRange, PlatformImage.NullImage,
					DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodParameter_GivenPercentageRange),
			}
		};

		/// <summary>
		/// The commands for the method's own parameters follow from this choice through their
		/// CanSet checks.
		/// </summary>
		private static bool CanSetSixteenBitConversionMethod(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ChoiceCommandParameter)parameter).Chosen = displayModel.DisplayMappingConversionMethod;
			// The stored method is shown even for 16-bit palettes, but it can be changed only for
			// 8-bit ones.
			return !IsSixteenBitPalette(displayModel.Palette);
		}

		private static void SetSixteenBitConversionMethod(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The unboxing cast needs Chosen to hold a DisplayMappingConversionMethodChoice.
			// Changing the method changes which of the range, percentage and downshift commands
			// are enabled.
			DisplayMappingConversionMethodChoice conversionMethod = (DisplayMappingConversionMethodChoice)((ChoiceCommandParameter)parameter).Chosen;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change sixteen bit display mapping conversion method",
				model =>
				{
					model.DisplayMappingConversionMethod = conversionMethod;
				});
		}

		/// <summary>
		/// Gets the SixteenBitConversionMethod command
		/// </summary>
		public static readonly ICommandEx SixteenBitConversionMethodCommand = new ShellCommandInstance(
			new ShellRelayCommand(SetSixteenBitConversionMethod, CanSetSixteenBitConversionMethod)
			{
				UniqueId = "NI.VisionCommon.DisplayControlCommands:SixteenBitConversionMethodCommand",
				LabelTitle = DisplayCommandsStrings.RightRail_Setting_SixteenBitConversionMethodLabel
			},
			SixteenBitConversionMethodCommandParameter);

		/// <summary>
		/// The stored brush's colour is converted to a WPF Color, keeping alpha, for the colour
		/// box.
		/// </summary>
		private static bool CanSetROIColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			SMSolidColorBrush smBrush = displayModel.ROIColor;
			((ValueCommandParameter)parameter).Value = Color.FromArgb(smBrush.Color.Alpha, smBrush.Color.Red, smBrush.Color.Green, smBrush.Color.Blue);
			return true;
		}

		private static void SetROIColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The value must be a boxed WPF Color. Alpha is kept, so a transparent choice stays
			// transparent.
			Color argbColor = (Color)((ValueCommandParameter)parameter).Value;
			// The brush is built before the model check but is stored only when the selection is a
			// display.
			SMSolidColorBrush smBrush = new SMSolidColorBrush(argbColor.A, argbColor.R, argbColor.G, argbColor.B);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			// The transaction name comes from TransactionNames, not from a literal like the
			// others.
			affectedModels.TransactOnElements(TransactionNames.DisplayControlCommands_ROIColor,
				model =>
				{
					model.ROIColor = smBrush;
				});
		}

		/// <summary>
		/// Gets the ROIColor command
		/// </summary>
		public static readonly ICommandEx ROIColorCommand = new ShellRelayCommand(SetROIColor, CanSetROIColor)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ROIColorCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ROIColorLabel,
		};

		/// <summary>
		/// The stored colour is converted to a WPF Color, keeping alpha. This command is enabled
		/// regardless of the fill style.
		/// </summary>
		private static bool CanSetBackgroundSolidFillColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			SMColor smColor = displayModel.BackgroundSolidFillColor;
			((ValueCommandParameter)parameter).Value = Color.FromArgb(smColor.Alpha, smColor.Red, smColor.Green, smColor.Blue);
			return true;
		}

		private static void SetBackgroundSolidFillColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			Color argbColor = (Color)((ValueCommandParameter)parameter).Value;
			// The colour is built before the model check but is stored only when the selection is
			// a display.
			SMColor smColor = new SMColor(argbColor.A, argbColor.R, argbColor.G, argbColor.B);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements(TransactionNames.DisplayControlCommands_BackgroundSolidFillColor,
				model =>
				{
					model.BackgroundSolidFillColor = smColor;
				});
		}

		/// <summary>
		/// The stored colour is converted to a WPF Color, keeping alpha. This command is enabled
		/// regardless of the fill style.
		/// </summary>
		private static bool CanSetBackgroundHatchForegroundColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			SMColor smColor = displayModel.BackgroundHatchForegroundColor;
			((ValueCommandParameter)parameter).Value = Color.FromArgb(smColor.Alpha, smColor.Red, smColor.Green, smColor.Blue);
			return true;
		}

		private static void SetBackgroundHatchForegroundColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			Color argbColor = (Color)((ValueCommandParameter)parameter).Value;
			// The value must be a boxed WPF Color, and all four channels are copied.
			SMColor smColor = new SMColor(argbColor.A, argbColor.R, argbColor.G, argbColor.B);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements(TransactionNames.DisplayControlCommands_BackgroundHatchForegroundColor,
				model =>
				{
					model.BackgroundHatchForegroundColor = smColor;
				});
		}

		/// <summary>
		/// The stored colour is converted to a WPF Color, keeping alpha. This command is enabled
		/// regardless of the fill style.
		/// </summary>
		private static bool CanSetBackgroundHatchBackgroundColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			SMColor smColor = displayModel.BackgroundHatchBackgroundColor;
			((ValueCommandParameter)parameter).Value = Color.FromArgb(smColor.Alpha, smColor.Red, smColor.Green, smColor.Blue);
			return true;
		}

		private static void SetBackgroundHatchBackgroundColor(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			Color argbColor = (Color)((ValueCommandParameter)parameter).Value;
			// The value must be a boxed WPF Color, and all four channels are copied.
			SMColor smColor = new SMColor(argbColor.A, argbColor.R, argbColor.G, argbColor.B);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements(TransactionNames.DisplayControlCommands_BackgroundHatchBackgroundColor,
				model =>
				{
					model.BackgroundHatchBackgroundColor = smColor;
				});
		}

		private static bool CanSetApplyMappingWhenBitDepthZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ICheckableCommandParameter)parameter).IsChecked = displayModel.DisplayMappingApplyWhenBitDepthZero;
			// The stored flag is shown first, so the check box reflects the model even while
			// disabled.
			if (IsSixteenBitPalette(displayModel.Palette))
				return false;

			var conversionMethod = displayModel.DisplayMappingConversionMethod;
			// The flag is enabled only for 8-bit palettes whose method is neither Default nor
			// MostSignificantBits.
			return conversionMethod != DisplayMappingConversionMethodChoice.Default &&
				conversionMethod != DisplayMappingConversionMethodChoice.MostSignificantBits;
		}

		private static void SetApplyMappingWhenBitDepthZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isChecked = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change apply mapping when bit depth zero",
				model =>
				{
					model.DisplayMappingApplyWhenBitDepthZero = isChecked;
				});
		}

		/// <summary>
		/// Gets the ApplyMappingWhenBitDepthZero command
		/// </summary>
		public static readonly ICommandEx ApplyMappingWhenBitDepthZeroCommand = new ShellRelayCommand(SetApplyMappingWhenBitDepthZero, CanSetApplyMappingWhenBitDepthZero)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ApplyMappingWhenBitDepthZeroCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ApplyMappingWhenBitDepthZeroLabel,
			UIType = "checkBox",
		};

		/// <summary>
		/// Gets the SaveImage command
		/// </summary>
		public static readonly ICommandEx SaveImageCommand = new ShellRelayCommand(ExecuteSaveImage)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:SaveImageCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_SaveImageLabel,
			UIType = "button"
		};

		/// <summary>
		/// The image is looked up by the display's IDCGUID. On any result other than IdcSuccess,
		/// nothing is saved and no message is shown.
		/// </summary>
		private static void ExecuteSaveImage(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			IntPtr image;
			if (BitmapHelper.IDC_GetPrivateImageByName(displayModel.IDCGUID, out image) == IDC_FUNCTION_RESULT.IdcSuccess)
			{
				// SaveImage asks for the file name itself, so it runs only after the lookup
				// succeeds.
				Legacy.WIL.SaveImage(image);
			}
		}

		/// <summary>
		/// Gets the ShowToolbarPart command
		/// </summary>
		public static readonly ICommandEx ShowToolbarPartCommand = new ShellRelayCommand(SetShowToolbarPart, CanSetShowToolbarPart)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ShowToolbarPartCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ShowToolbarPartLabel,
			UIType = "checkBox"
		};

		private static bool CanSetShowToolbarPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			// First() throws InvalidOperationException if the display has no ToolbarControlModel
			// among its followers.
			var toolBarControl = displayModel.FollowerControls.OfType<ToolbarControlModel>().First();
			((ICheckableCommandParameter)parameter).IsChecked = toolBarControl.Visible;
			return true;
		}

		private static void SetShowToolbarPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isVisible = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The transaction is on the toolbar model, not on the display, and First() throws if
			// there is none.
			var toolBarControl = displayModel.FollowerControls.OfType<ToolbarControlModel>().First();

			// Only the first selected display's toolbar changes, even when several displays are
			// selected.
			var affectedModels = new List<ToolbarControlModel>() { toolBarControl };
			affectedModels.TransactOnElements("Change toolbar visiblity",
				model =>
				{
					model.Visible = isVisible;
				});
		}

		/// <summary>
		/// Gets the ShowImageInformationPart command
		/// </summary>
		public static readonly ICommandEx ShowImageInformationPartCommand = new ShellRelayCommand(SetShowImageInformationPart, CanSetShowImageInformationPart)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:ShowImageInformationPartCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_ShowImageInformationPartLabel,
			UIType = "checkBox"
		};

		private static bool CanSetShowImageInformationPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			// First() throws InvalidOperationException if the display has no
			// ImageInformationControlModel among its followers.
			var imageInformationControl = displayModel.FollowerControls.OfType<ImageInformationControlModel>().First();
			((ICheckableCommandParameter)parameter).IsChecked = imageInformationControl.Visible;
			return true;
		}

		private static void SetShowImageInformationPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isVisible = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The transaction is on the image information model, not on the display.
			var imageInformationControl = displayModel.FollowerControls.OfType<ImageInformationControlModel>().First();

			var affectedModels = new List<ImageInformationControlModel>() { imageInformationControl };
			affectedModels.TransactOnElements("Change ImageInformation visiblity",
				model =>
				{
					model.Visible = isVisible;
				});
		}

		/// <summary>
		/// Gets the LockToolbarPart command
		/// </summary>
		public static readonly ICommandEx LockToolbarPartCommand = new ShellRelayCommand(SetLockToolbarPart, CanSetLockToolbarPart)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:LockToolbarPartCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_LockToolbarPartLabel
		};

		/// <summary>
		/// The lock state is shown even for a hidden toolbar, but locking is enabled only while the
		/// toolbar is visible.
		/// </summary>
		private static bool CanSetLockToolbarPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			var toolBarControl = displayModel.FollowerControls.OfType<ToolbarControlModel>().First();
			((ICheckableCommandParameter)parameter).IsChecked = toolBarControl.Locked;
			return toolBarControl.Visible;
		}

		private static void SetLockToolbarPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isLocked = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// Locking works on the toolbar model, and First() throws if the display has none.
			var toolBarControl = displayModel.FollowerControls.OfType<ToolbarControlModel>().First();

			var affectedModels = new List<ToolbarControlModel>() { toolBarControl };
			affectedModels.TransactOnElements("Change toolbar locking",
				model =>
				{
					model.Locked = isLocked;
				});
		}

		/// <summary>
		/// Gets the LockImageInformationPart command
		/// </summary>
		public static readonly ICommandEx LockImageInformationPartCommand = new ShellRelayCommand(SetLockImageInformationPart, CanSetLockImageInformationPart)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:LockImageInformationPartCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_LockImageInformationPartLabel
		};

		/// <summary>
		/// The lock state is shown even for hidden image information, but locking is enabled only
		/// while it is visible.
		/// </summary>
		private static bool CanSetLockImageInformationPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			var imageInformationControl = displayModel.FollowerControls.OfType<ImageInformationControlModel>().First();
			((ICheckableCommandParameter)parameter).IsChecked = imageInformationControl.Locked;
			return imageInformationControl.Visible;
		}

		private static void SetLockImageInformationPart(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			bool isLocked = CheckableCommandParameter.IsCheckedOrDefault(parameter);
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// Locking works on the image information model, and First() throws if the display has
			// none.
			var imageInformationControl = displayModel.FollowerControls.OfType<ImageInformationControlModel>().First();

			var affectedModels = new List<ImageInformationControlModel>() { imageInformationControl };
			affectedModels.TransactOnElements("Change ImageInformation locking",
				model =>
				{
					model.Locked = isLocked;
				});
		}

		/// <summary>
		/// The stored value is always shown, but editing is enabled only for 8-bit palettes under
		/// GivenRange.
		/// </summary>
		private static bool CanSetRangeMapToZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingGivenRangeMapToZero;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.GivenRange);
		}

		private static void SetRangeMapToZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The unboxing cast needs the value to be a boxed int exactly; any other type throws
			// InvalidCastException.
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The bound is read from the model now, not from the numeric box, so it reflects the
			// stored MapTo255.
			int otherValue = displayModel.DisplayMappingGivenRangeMapTo255;

			// Only a value at or above MapTo255 is changed. For example, with MapTo255 at 100, an
			// input of 150 becomes 99; a lower input passes as given.
			if (desiredValue >= otherValue)
			{
				// Limit it so it is always lower than the other value
				desiredValue = otherValue - 1;
				// If MapTo255 is short.MinValue, the result is clamped to short.MinValue and so
				// equals it.
				if (desiredValue < short.MinValue)
					desiredValue = short.MinValue;

				if (desiredValue > short.MaxValue)
					desiredValue = short.MaxValue;
			}

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change range map to 0",
				model =>
				{
					model.DisplayMappingGivenRangeMapToZero = desiredValue;
				});
		}

		/// <summary>
		/// Gets the RangeMapToZero command
		/// </summary>
		public static readonly ICommandEx RangeMapToZeroCommand = new ShellRelayCommand(SetRangeMapToZero, CanSetRangeMapToZero)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:RangeMapToZeroCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_RangeMapToZeroLabel,
		};

		/// <summary>
		/// The stored value is always shown, but editing is enabled only for 8-bit palettes under
		/// GivenRange.
		/// </summary>
		private static bool CanSetRangeMapTo255(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingGivenRangeMapTo255;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.GivenRange);
		}

		private static void SetRangeMapTo255(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The bound is read from the model now, so it reflects the stored MapToZero.
			int otherValue = displayModel.DisplayMappingGivenRangeMapToZero;

			// Only a value at or below MapToZero is changed. For example, with MapToZero at 10, an
			// input of 5 becomes 11; a higher input passes as given.
			if (desiredValue <= otherValue)
			{
				// Limit it so it is always greater than the other value
				desiredValue = otherValue + 1;
				// If MapToZero is short.MaxValue, the result is clamped to short.MaxValue and so
				// equals it.
				if (desiredValue > short.MaxValue)
					desiredValue = short.MaxValue;

				if (desiredValue < short.MinValue)
					desiredValue = short.MinValue;
			}

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change range map to 255",
				model =>
				{
					model.DisplayMappingGivenRangeMapTo255 = desiredValue;
				});
		}

		/// <summary>
		/// Gets the RangeMapTo255 command
		/// </summary>
		public static readonly ICommandEx RangeMapTo255Command = new ShellRelayCommand(SetRangeMapTo255, CanSetRangeMapTo255)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:RangeMapTo255Command",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_RangeMapTo255Label
		};

		/// <summary>
		/// The stored value is always shown, but editing is enabled only for 8-bit palettes under
		/// GivenPercentageRange.
		/// </summary>
		private static bool CanSetPercentageRangeMapToZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingGivenPercentageMapToZero;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.GivenPercentageRange);
		}

		private static void SetPercentageRangeMapToZero(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The bound is read from the model now, so it reflects the stored upper percentage.
			int otherValue = displayModel.DisplayMappingGivenPercentageMapTo255;

			// Only a value at or above the upper percentage is changed. For example, with it at
			// 90, an input of 95 becomes 89; with it at 0, the result is 0.
			if (desiredValue >= otherValue)
			{
				// Limit it so it is always lower than the other value
				desiredValue = otherValue - 1;
				if (desiredValue < 0)
					desiredValue = 0;

				if (desiredValue > 100)
					desiredValue = 100;
			}

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change percentage range map to 0",
				model =>
				{
					model.DisplayMappingGivenPercentageMapToZero = desiredValue;
				});
		}

		/// <summary>
		/// Gets the PercentageRangeMapToZero command
		/// </summary>
		public static readonly ICommandEx PercentageRangeMapToZeroCommand = new ShellRelayCommand(SetPercentageRangeMapToZero, CanSetPercentageRangeMapToZero)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:PercentageRangeMapToZeroCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_PercentageRangeMapToZeroLabel,
		};

		/// <summary>
		/// The stored value is always shown, but editing is enabled only for 8-bit palettes under
		/// GivenPercentageRange.
		/// </summary>
		private static bool CanSetPercentageRangeMapTo255(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingGivenPercentageMapTo255;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.GivenPercentageRange);
		}

		private static void SetPercentageRangeMapTo255(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// The bound is read from the model now, so it reflects the stored lower percentage.
			int otherValue = displayModel.DisplayMappingGivenPercentageMapToZero;

			// Only a value at or below the lower percentage is changed. For example, with it at
			// 10, an input of 5 becomes 11; with it at 100, the result is 100.
			if (desiredValue <= otherValue)
			{
				// Limit it so it is always greater than the other value
				desiredValue = otherValue + 1;
				if (desiredValue > 100)
					desiredValue = 100;

				if (desiredValue < 0)
					desiredValue = 0;
			}

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change percentage range map to 255",
				model =>
				{
					model.DisplayMappingGivenPercentageMapTo255 = desiredValue;
				});
		}

		/// <summary>
		/// Gets the PercentageRangeMapTo255 command
		/// </summary>
		public static readonly ICommandEx PercentageRangeMapTo255Command = new ShellRelayCommand(SetPercentageRangeMapTo255, CanSetPercentageRangeMapTo255)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:PercentageRangeMapTo255Command",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_PercentageRangeMapTo255Label
		};

		/// <summary>
		/// The stored MSB is always shown, but editing is enabled only for 8-bit palettes under
		/// Downshift.
		/// </summary>
		private static bool CanSetDownshiftMSB(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingDownshiftMSB;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.Downshift);
		}

		private static void SetDownshiftMSB(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			// The unboxing cast needs a boxed int exactly, as the Int32 numeric box holds.
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// MSB is clamped to 7..15, the same range as its numeric box. For example, 20 becomes
			// 15 and 3 becomes 7.
			if (desiredValue > 15)
				desiredValue = 15;

			if (desiredValue < 7)
				desiredValue = 7;

			// LSB follows as MSB minus 7, so the pair always spans eight bits. For example, MSB 12
			// gives LSB 5.
			int desiredOtherValue = desiredValue - 7;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change downshift MSB",
				model =>
				{
					// Both values are set in one transaction, so the pair is never stored with a
					// gap other than 7.
					model.DisplayMappingDownshiftMSB = desiredValue;
					model.DisplayMappingDownshiftLSB = desiredOtherValue;
				});
		}

		/// <summary>
		/// Gets the DownshiftMSB command
		/// </summary>
		public static readonly ICommandEx DownshiftMSBCommand = new ShellRelayCommand(SetDownshiftMSB, CanSetDownshiftMSB)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:DownshiftMSBCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_DownshiftMSBLabel,
		};

		/// <summary>
		/// The stored LSB is always shown, but editing is enabled only for 8-bit palettes under
		/// Downshift.
		/// </summary>
		private static bool CanSetDownshiftLSB(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return false;

			((ValueCommandParameter)parameter).Value = displayModel.DisplayMappingDownshiftLSB;
			return !IsSixteenBitPalette(displayModel.Palette) && (displayModel.DisplayMappingConversionMethod == DisplayMappingConversionMethodChoice.Downshift);
		}

		private static void SetDownshiftLSB(ICommandParameter parameter, ICompositionHost host, DocumentEditSite site)
		{
			int desiredValue = (int)((ValueCommandParameter)parameter).Value;
			var displayModel = site.ActiveSelection.First().Model as DisplayControlModel;
			if (displayModel == null)
				return;

			// LSB is clamped to 0..8, the same range as its numeric box. For example, 10 becomes 8
			// and -2 becomes 0.
			if (desiredValue > 8)
				desiredValue = 8;

			if (desiredValue < 0)
				desiredValue = 0;

			// MSB follows as LSB plus 7. For example, LSB 3 gives MSB 10, and every clamped LSB
			// keeps MSB within 7..15.
			int desiredOtherValue = desiredValue + 7;

			var affectedModels = new List<DisplayControlModel>() { displayModel };
			affectedModels.TransactOnElements("Change downshift LSB",
				model =>
				{
					// Both values are set in one transaction, so the two are always stored
					// together.
					model.DisplayMappingDownshiftLSB = desiredValue;
					model.DisplayMappingDownshiftMSB = desiredOtherValue;
				});
		}

		/// <summary>
		/// Gets the DownshiftLSB command
		/// </summary>
		public static readonly ICommandEx DownshiftLSBCommand = new ShellRelayCommand(SetDownshiftLSB, CanSetDownshiftLSB)
		{
			UniqueId = "NI.VisionCommon.DisplayControlCommands:DownshiftLSBCommand",
			LabelTitle = DisplayCommandsStrings.RightRail_Setting_DownshiftLSBLabel,
		};

		/// <summary>
		/// These are the five 16-bit palette types. A new 16-bit type must be added here, or the
		/// 8-bit mapping commands will stay enabled for it.
		/// </summary>
		private static bool IsSixteenBitPalette(PaletteType paletteType)
		{
			return paletteType == PaletteType.Binary16Bit ||
				paletteType == PaletteType.Gradient16Bit ||
				paletteType == PaletteType.Rainbow16Bit ||
				paletteType == PaletteType.Temperature16Bit ||
				paletteType == PaletteType.User16Bit;
		}

		/// <summary>
		/// Populates the DisplayControl's context.
		/// </summary>
		/// <param name="context">The command context.</param>
		public static void AddDisplayControlContent(ICommandPresentationContext context)
		{
			// Each using closes its group when disposed, so the nesting of the usings gives the
			// nesting of the groups.
			using (context.AddGroup(DisplayControlCommands.PartsGroupCommand))
			{
				using (context.AddGroup(DisplayControlCommands.PartsLayoutCommand, (ICommandVisualLayoutFactory)PanelCommon.Design.ControlPartsManagerLayoutFactory.ForConfigurationPane))
				{
					// Each part gets one grid row holding its show check box and its lock toggle.
					using (context.AddGroup(DisplayControlCommands.PartsLayoutCommand, (ICommandVisualLayoutFactory)new PanelCommon.Design.GridLayoutFactory<PanelCommon.Design.PartItemContent>()))
					{
						context.Add(DisplayControlCommands.ShowToolbarPartCommand,
							new CheckBoxFactory()
							{
								Margin = new SMThickness(10, 0, 10, 0), // For right padding in a configuration pane - total width of 320
								CreateLabel = false // The checkbox itself has a label so don't create one.
							});
						// The lock toggle is enabled only while the toolbar is visible, as
						// CanSetLockToolbarPart returns.
						context.Add(DisplayControlCommands.LockToolbarPartCommand, new ToggleButtonFactory());
					}
					using (context.AddGroup(DisplayControlCommands.PartsLayoutCommand, (ICommandVisualLayoutFactory)new PanelCommon.Design.GridLayoutFactory<PanelCommon.Design.PartItemContent>()))
					{
						context.Add(DisplayControlCommands.ShowImageInformationPartCommand,
							new CheckBoxFactory()
							{
								Margin = new SMThickness(10, 0, 10, 0), // For right padding in a configuration pane - total width of 320
								CreateLabel = false // The checkbox itself has a label so don't create one.
							});
						// The lock toggle is enabled only while image information is visible.
						context.Add(DisplayControlCommands.LockImageInformationPartCommand, new ToggleButtonFactory());
					}
				}
			}

			using (context.AddGroup(DisplayControlCommands.DisplayGroupCommand))
			{
				context.Add(DisplayControlCommands.HorizontalScrollbarVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
				context.Add(DisplayControlCommands.VerticalScrollbarVisibilityCommand, CheckBoxFactory.ForConfigurationPane);
				// The solid colour, hatch style and hatch colour boxes are always listed. Only the
				// hatch style box is disabled outside HatchFill.
				context.Add(DisplayControlCommands.BackgroundFillStyleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
				context.Add(DisplayControlCommands.BackgroundSolidFillColorCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
				context.Add(DisplayControlCommands.BackgroundHatchStyleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
				context.Add(DisplayControlCommands.BackgroundHatchForegroundColorCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
				context.Add(DisplayControlCommands.BackgroundHatchBackgroundColorCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
				context.Add(DisplayControlCommands.SaveImageCommand, ButtonFactory.ForConfigurationPane);
			}

			using (context.AddGroup(DisplayControlCommands.ROIGroupCommand))
			{
				context.Add(DisplayControlCommands.ROIColorCommand, ColorBoxFactory.ForColorOnlyConfigurationPane);
				// Grid sizes are limited to 1..int.MaxValue minus 1, so a stored uint is never
				// zero and always fits in an int.
				context.Add(DisplayControlCommands.ROIGridSizeXCommand, new NumericTextBoxFactory(NITypes.UInt32, new NationalInstruments.Controls.Range<uint>(1, int.MaxValue - 1)));
				context.Add(DisplayControlCommands.ROIGridSizeYCommand, new NumericTextBoxFactory(NITypes.UInt32, new NationalInstruments.Controls.Range<uint>(1, int.MaxValue - 1)));
				context.Add(DisplayControlCommands.ClearROICommand, ButtonFactory.ForConfigurationPane);
			}

			using (context.AddGroup(DisplayControlCommands.PaletteAnd16BitDisplayMappingGroupCommand))
			{
				context.Add(DisplayControlCommands.PaletteStyleCommand, ChoiceComboBoxFactory.ForConfigurationPane);
				// The commands below are enabled or disabled by the palette and method chosen
				// here.
				context.Add(DisplayControlCommands.SixteenBitConversionMethodCommand, ChoiceComboBoxFactory.ForConfigurationPane);

				context.Add(DisplayControlCommands.ApplyMappingWhenBitDepthZeroCommand, CheckBoxFactory.ForConfigurationPane);
				// These ranges match the clamps in the Set methods: 7..15 for MSB, 0..8 for LSB,
				// the short range for the range values and 0..100 for the percentages.
				context.Add(DisplayControlCommands.DownshiftMSBCommand, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(7, 15)));
				context.Add(DisplayControlCommands.DownshiftLSBCommand, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(0, 8)));
				context.Add(DisplayControlCommands.RangeMapToZeroCommand, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(short.MinValue, short.MaxValue)));
				context.Add(DisplayControlCommands.RangeMapTo255Command, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(short.MinValue, short.MaxValue)));
				context.Add(DisplayControlCommands.PercentageRangeMapToZeroCommand, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(0, 100)));
				context.Add(DisplayControlCommands.PercentageRangeMapTo255Command, new NumericTextBoxFactory(NITypes.Int32, new NationalInstruments.Controls.Range<int>(0, 100)));
			}
		}
	}
}
