using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading.Tasks;
using System.Windows.Media;
using NationalInstruments.Conversion.Classic;
using NationalInstruments.Conversion.Classic.Converters;
using NationalInstruments.Conversion.Classic.Heap;
using NationalInstruments.Conversion.Classic.Reporting;
using NationalInstruments.Conversion.Classic.Types;
using NationalInstruments.Controls.SourceModel;
using NationalInstruments.Core;
using NationalInstruments.DataTypes;
using NationalInstruments.DataValues;
using NationalInstruments.MocCommon.SourceModel;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;
using NationalInstruments.VI;
using NationalInstruments.VI.DataTypes;
using NationalInstruments.VisionCommon.Display.Models;

namespace NationalInstruments.VisionCommon
{

	[Export(typeof(IRefnumConverter))]
	[Export(typeof(IBasicObjectConversionTransformer))]
	public class ImageControlTransformer : PluginDDOTransformer, IRefnumConverter
	{
		#region Private consts

		/// <summary>
		/// Default CG sizes for the display, toolbar and image info box, passed to CalibrateBounds
		/// in that order.
		/// </summary>
		private const int DefaultCGDisplayWidth = 390;
		private const int DefaultCGDisplayHeight = 310;
		private const int DefaultCGToolbarWidth = 30;
		private const int DefaultCGToolbarHeight = 242;
		private const int DefaultCGImageInfoboxWidth = 390;
		private const int DefaultCGImageInfoboxHeight = 35;

		#endregion // Private consts

		#region Protected Overrides

		protected override bool ShouldTransformOfT(PluginDDO obj)
		{
			// Exact, case-sensitive match. Every other plugin class is left to other transformers.
			if (obj.ClassName == "ImageControl")
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Override for CreateModel method
		/// </summary>
		/// <returns> The model created for the plugin DDO.</returns>
		protected override Task<VisualModel> CreateModel(PluginDDO obj, IControlContext controlContext)
		{
			// Any owner other than the front panel (an array or cluster) gets a non-editable
			// IONameControl that still carries the control's data type, so layout and file
			// conversion can continue.
			if (!(obj.Owner is FrontPanelController))
			{
				// NG does not allow dropping IMAQImage in Arrays or clusters, so in order to enable 
				// auto layout and file conversion, create a substitute inside the Array or Cluster
				// This item is in the panel, but does not reflect the behavior of a CG pluginDDO
				var ioNameControl = IONameControlModel.Create(ElementCreateInfo.ForNew);
				ioNameControl.IsEditable = false;
				ioNameControl.DataType = controlContext.ControlDataType;
				return Task.FromResult<VisualModel>(ioNameControl);
			}

			// The toolbar and info models are linked to the display here. ConfigureDDO later finds
			// them only through displayControlModel.FollowerControls.
			DisplayControlModel displayControlModel = DisplayControlModel.Create(ElementCreateInfo.ForNew);
			var toolbarControlModel = ToolbarControlModel.Create(ElementCreateInfo.ForNew);
			var imageInformationControlModel = ImageInformationControlModel.Create(ElementCreateInfo.ForNew);

			// associate follower models with display control model
			toolbarControlModel.DisplayControlModel = displayControlModel;
			imageInformationControlModel.DisplayControlModel = displayControlModel;

			TypeDefinitionSupport.SetTypeDefinitionDependencies(controlContext.ControlDataType, displayControlModel);
			return Task.FromResult<VisualModel>(displayControlModel);
		}

		/// <summary>
		/// Override for ConfigureDDO method.
		/// </summary>
		protected override Task ConfigureDDO(BasicObjectConversionContext context, PluginDDO obj, VisualModel model)
		{
			// Only the front-panel case is laid out. A Pane owner is reported as "Cluster" and
			// every other owner as "Array"; in both cases nothing else is configured.
			if (obj.Owner is FrontPanelController)
			{
				// cast to DisplayControlModel
				DisplayControlModel displayControlModel = (DisplayControlModel)model;

				ImageInformationControlModel imageInformationControlModel = null;
				ToolbarControlModel toolbarControlModel = null;

				// get follower controls
				foreach (IFollowerControl followerControl in displayControlModel.FollowerControls)
				{
					// if image information control model
					if (followerControl is ImageInformationControlModel)
					{
						imageInformationControlModel = (ImageInformationControlModel)followerControl;
					}
					else if (followerControl is ToolbarControlModel)
					{
						toolbarControlModel = (ToolbarControlModel)followerControl;
					}
				}
				// for CG: get toolbar visible and zoom scroll visible values
				Cosmetic imageDataDisplayCG = null;
				StdCluster pluginToolPalette = null;
				StdCluster vScrollDisplay = null;
				// Both scrollbars default to visible when the matching part is missing.
				var zoomScroll = true;
				var panelScroll = true;

				// Parts are matched by exact runtime type name, so a subclass with a different
				// name falls to default. The inner continue moves on to the next part, because a
				// C# switch section cannot fall through.
				foreach (BasicObject pluginDDOPart in ((Grouper)obj).Parts)
				{
					switch (pluginDDOPart.GetType().Name)
					{
						case "StdCluster":
							var stdClusterObject = (StdCluster)pluginDDOPart;
							switch (stdClusterObject.PartID)
							{
								case PartID.Cosmetic8020:
									pluginToolPalette = stdClusterObject;
									continue;
								case PartID.Cosmetic8021:
									vScrollDisplay = stdClusterObject;
									continue;
								default:
									continue;
							}
						case "Cosmetic":
							var cosmeticObject = (Cosmetic)pluginDDOPart;
							switch (cosmeticObject.PartID)
							{
								case PartID.CGCosmetic:
									imageDataDisplayCG = cosmeticObject;
									continue;
								case PartID.VScrollInPanel:
									zoomScroll = !pluginDDOPart.Hidden;
									continue;
								case PartID.HScrollInPanel:
									panelScroll = !pluginDDOPart.Hidden;
									continue;
								default:
									continue;
							}
						default:
							continue;
					}	
				}

				// The string resource is looked up by obj.StringResourceIndex. If that index has
				// no entry, the model keeps its defaults.
				ParseStringResources(context, displayControlModel, imageInformationControlModel, toolbarControlModel, obj.StringResourceIndex);

				displayControlModel.HorizontalScrollbarVisibility = zoomScroll;
				displayControlModel.VerticalScrollbarVisibility = panelScroll;

				// CG part bounds are relative to the plugin object, so the panel position is the
				// object origin plus the part offset. For example, an object at (100,50) with a
				// part at (10,20) sized 390x310 gives (110,70,390,310).
				SMRect originalDisplayControlModelBounds = new SMRect(
					obj.Bounds.X + imageDataDisplayCG.Bounds.Left, 
					obj.Bounds.Y + imageDataDisplayCG.Bounds.Top,
					imageDataDisplayCG.Bounds.Width,
					imageDataDisplayCG.Bounds.Height
				);

				// With both offsets at 0, the display lands at the same absolute rectangle as the
				// original CG image area.
				displayControlModel.Bounds = CalibrateBounds(
					obj.Bounds, 
					imageDataDisplayCG.Bounds, 
					DisplayControlModel.DefaultWidth,
					DisplayControlModel.DefaultHeight,
					DefaultCGDisplayWidth, 
					DefaultCGDisplayHeight, 
					0,
					0
				);

				// The original CG bounds are recorded against each new control's identifier for
				// auto layout. The transaction is committed after each control before the next one
				// is positioned.
				context.AutoLayoutContext.AddOrUpdateOriginalBoundsMappingPanelItem(displayControlModel.Identifier, originalDisplayControlModelBounds);
				context.VirtualInstrument.CommitAndBeginNewTransaction();

				int xOffset = 0;
				int yOffset = 0;

				//Add toolbar
				toolbarControlModel.Locked = false;
				toolbarControlModel.Visible = !pluginToolPalette.Hidden;

				SMRect originalToolbarControlModelBounds = new SMRect(
					obj.Bounds.X + pluginToolPalette.Bounds.Left, 
					obj.Bounds.Y + pluginToolPalette.Bounds.Top,
					pluginToolPalette.Bounds.Width,
					pluginToolPalette.Bounds.Height
				);

				// CalculateOffsets zeroes both offsets on every call, so the toolbar's values
				// never carry over to the info box.
				CalculateOffsets(displayControlModel.Bounds, imageDataDisplayCG.Bounds, pluginToolPalette.Bounds, ref xOffset, ref yOffset);

				toolbarControlModel.Bounds = CalibrateBounds(
					obj.Bounds, 
					pluginToolPalette.Bounds, 
					ToolbarControlModel.DefaultWidth,
					ToolbarControlModel.DefaultHeight,
					DefaultCGToolbarWidth,
					DefaultCGToolbarHeight, 
					xOffset,
					yOffset
				);

				// Expects pluginToolPalette.DataDisplays to hold at least 13 entries.
				SetToolbarButtonVisibility(pluginToolPalette, toolbarControlModel);

				context.AutoLayoutContext.AddOrUpdateOriginalBoundsMappingPanelItem(toolbarControlModel.Identifier, originalToolbarControlModelBounds);
				context.VirtualInstrument.CommitAndBeginNewTransaction();

				//Add info portion
				imageInformationControlModel.Locked = false;
				imageInformationControlModel.Visible = !vScrollDisplay.Hidden;

				SMRect originalImageInformationControlModelBounds = new SMRect(
					obj.Bounds.X + vScrollDisplay.Bounds.Left,
					obj.Bounds.Y + vScrollDisplay.Bounds.Top, 
					vScrollDisplay.Bounds.Width,
					vScrollDisplay.Bounds.Height
				);

				CalculateOffsets(displayControlModel.Bounds, imageDataDisplayCG.Bounds, vScrollDisplay.Bounds, ref xOffset, ref yOffset);

				imageInformationControlModel.Bounds = CalibrateBounds(
					obj.Bounds, 
					vScrollDisplay.Bounds, 
					ImageInformationControlModel.DefaultWidth,
					ImageInformationControlModel.DefaultHeight,
					DefaultCGImageInfoboxWidth, 
					DefaultCGImageInfoboxHeight, 
					xOffset,
					yOffset
				);

				context.AutoLayoutContext.AddOrUpdateOriginalBoundsMappingPanelItem(imageInformationControlModel.Identifier, originalImageInformationControlModelBounds);
				context.VirtualInstrument.CommitAndBeginNewTransaction();
			}
			else if (obj.Owner is NationalInstruments.Conversion.Classic.Heap.Pane)
			{
				context.ErrorLog.LogMessage(VisionConversionMessageFactory.DisplayControlNotSupported("Cluster"));
			}
			else
			{
				context.ErrorLog.LogMessage(VisionConversionMessageFactory.DisplayControlNotSupported("Array"));
			}
			return AsyncHelpers.CompletedTask;
		}

		#endregion // Protected Overrides

		#region Private Methods -

		/// <summary>
		/// The resource is a fixed layout keyed by byte offset, with integers stored little-endian.
		/// Each case must move currentIndex exactly to the next handled offset (or to 884). An
		/// offset with no case is never advanced past.
		/// </summary>
		private void ParseStringResources(BasicObjectConversionContext context, DisplayControlModel displayControlModel, ImageInformationControlModel imageInformationControlModel, ToolbarControlModel toolbarControlModel, int displayControlID)
		{
			byte[] stringResource;

			if (context.OldVirtualInstrument.StringResources.TryGetValue(displayControlID, out stringResource))
			{
				int currentIndex = 0;
				bool isUserDefinedCoordinates = false;
				bool is16BitPaletteAvailable = false;

				while (currentIndex < stringResource.Length)
				{
					switch (currentIndex)
					{
						case 0: //DisplayMode - catered in CG to NG
						{
							currentIndex = currentIndex + 4; //We discard this and use the default palette of NG
							break;
						}
						case 4: //ImageType
						{
							currentIndex = currentIndex + 4; //We discard this and use the default image type of NG
							break;
						}
						case 8: //current (x,y) coordinate - ignored for issuing CAR as this is relevant only during run-time and manages pan and other tool interactions.
						{
							currentIndex = currentIndex + 8;
							break;
						}
						case 16: //Graph ID
						{
							currentIndex = currentIndex + 4; //We discard this as CG and NG param id's are not  directly comparable
							break;
						}
						case 20: //Palette Type
						{
							// Little-endian assembly. For example, bytes 02 00 00 00 give 2.
							int paletteEnum = (stringResource[currentIndex]) + (stringResource[(currentIndex + 1)] << 8) + (stringResource[(currentIndex + 2)] << 16) + (stringResource[(currentIndex + 3)] << 24);
							displayControlModel.Palette = (PaletteType)paletteEnum;
							currentIndex = currentIndex + 4;
							break;
						}
						case 24: //User Defined Coordinates
						{
							// Any nonzero byte counts as true.
							isUserDefinedCoordinates = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 25: //User Defined 8 bit palette Data - set only if CAR since CG does not store this data but NG does.
						{
							// Needs 256 RGB triples (768 bytes). A truncated resource ends
							// parsing, but fields already set stay set.
							if (!HasRemainingBytes(stringResource, currentIndex, 256 * 3))
							{
								return;
							}
							RGB[] imaqRGBArray = new RGB[256];
							int rgbIndex = 0;

							for (int index = 0; index < 256; index++)
							{
								imaqRGBArray[index].Red = stringResource[(currentIndex + rgbIndex)];
								imaqRGBArray[index].Green = stringResource[(currentIndex + rgbIndex + 1)];
								imaqRGBArray[index].Blue = stringResource[(currentIndex + rgbIndex + 2)];
								rgbIndex = rgbIndex + 3;
							}
							displayControlModel.UserDefinedPalette8BitData = imaqRGBArray;
							// The palette plus 3 trailing bytes: 25 + 768 + 3 = 796, the next
							// offset.
							currentIndex = currentIndex + 256 * 3 + 3;
							break;
						}
						case 796: //Display Scale
						{
							currentIndex = currentIndex + 4; //We discard this as CG and NG param id's are not directly comparable
							break;
						}
						case 800: //Auto Display Scale
						{
							currentIndex = currentIndex + 4; //We discard this as CG and NG param id's are not directly comparable
							break;
						}
						case 804:  //ROI Grid Size
						{
							// Each byte is cast to uint before shifting, so the high byte cannot
							// go negative. X and Y take 4 bytes each, moving from 804 to 812.
							displayControlModel.ROIGridSizeX = stringResource[currentIndex] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24);
							currentIndex = currentIndex + 4;
							displayControlModel.ROIGridSizeY = stringResource[currentIndex] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24);
							currentIndex = currentIndex + 4;
							break;
						}
						case 812: //Display Mapping
						{
							// A 16-byte block: the mode at +0, the range or percentage pair at +4
							// and +8, and the downshift at +12. A mode with no case leaves the
							// model unchanged. 812 + 16 = 828.
							uint displayMapping = stringResource[(currentIndex)] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24);
							switch (displayMapping)
							{
								case (int)DisplayMode.LinearAbsoluteToMinMax: //Fall through
								case (int)DisplayMode.LogarithmicToMinMax:
								{
									displayControlModel.DisplayMappingGivenRangeMapToZero = stringResource[(currentIndex + 4)] + (stringResource[(currentIndex + 5)] << 8) + (stringResource[(currentIndex + 6)] << 16) + (stringResource[(currentIndex + 7)] << 24);
									displayControlModel.DisplayMappingGivenRangeMapTo255 = stringResource[(currentIndex + 8)] + (stringResource[(currentIndex + 9)] << 8) + (stringResource[(currentIndex + 10)] << 16) + (stringResource[(currentIndex + 11)] << 24);
									break;
								}
								case (int)DisplayMode.LinearRelativeToMinMax: //Fall through
								case (int)DisplayMode.LogarithmicDisplayPercenttoRange:
								{
									displayControlModel.DisplayMappingGivenPercentageMapToZero = stringResource[(currentIndex + 4)] + (stringResource[(currentIndex + 5)] << 8) + (stringResource[(currentIndex + 6)] << 16) + (stringResource[(currentIndex + 7)] << 24);
									displayControlModel.DisplayMappingGivenPercentageMapTo255 = stringResource[(currentIndex + 8)] + (stringResource[(currentIndex + 9)] << 8) + (stringResource[(currentIndex + 10)] << 16) + (stringResource[(currentIndex + 11)] << 24);
									break;
								}
								case (int)DisplayMode.LinearDisplayLSBsofStorageData: //Fall through
								case (int)DisplayMode.LogarithmicDisplayLSBsofStorageData:
								{
									displayControlModel.DisplayMappingDownshiftLSB = stringResource[(currentIndex + 12)] + (stringResource[(currentIndex + 13)] << 8) + (stringResource[(currentIndex + 14)] << 16) + (stringResource[(currentIndex + 15)] << 24);
									break;
								}
								case (int)DisplayMode.LinearAutomaticStretch: //Fall through
								case (int)DisplayMode.LogarithmicAutomaticStretch:
								{
									//discarded
									break;
								}
							}
							currentIndex = currentIndex + 16;
							break;
						}
						case 828: //ROI Color
						{
							var redValue = stringResource[(currentIndex)];
							var greenValue = stringResource[(currentIndex + 1)];
							var blueValue = stringResource[(currentIndex + 2)];
							// Alpha is stored inverted. A stored 0 gives alpha 255 (opaque), and a
							// stored 64 gives 191.
							var alphaValue = (255 - stringResource[(currentIndex + 3)]);
							SolidColorBrush brush = new SolidColorBrush(new System.Windows.Media.Color {R = redValue, G = greenValue, B = blueValue, A = (byte)alphaValue});
							displayControlModel.ROIColor = SMBrush.FromBrush(brush);
							currentIndex = currentIndex + 4;
							break;
						}
						case 832: //Freeze Display
						{
							currentIndex = currentIndex + 4; //We discard this as freeze happens at run-time
							break;
						}
						case 836: //Display Filter
						{
							currentIndex = currentIndex + 4; //We discard this as filters are not implemented in NG
							break;
						}
						case 840: //Show ROIs
						{
							currentIndex = currentIndex + 1;
							// ignore this value, since CG and NG implementation is slightly different
							break;
						}
						case 841: //Fill ROIs
						{
							// 841 + 3 = 844, which puts the index back on the next 4-byte field.
							currentIndex = currentIndex + 3;
							// ignore this value
							break;
						}
						case 844: //Remap pixel value
						{
							currentIndex = currentIndex + 4; //We discard this
							break;
						}
						case 848: //Show Image Size
						{
							imageInformationControlModel.ShowImageSize = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 849: //Show Image Type
						{
							imageInformationControlModel.ShowImageType = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 850: //Show Pixel Value
						{
							imageInformationControlModel.ShowPixelValue = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 851: //Show ROI Info
						{
							imageInformationControlModel.ShowROIInfo = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 852: //Show Zoom Value
						{
							imageInformationControlModel.ShowZoomValue = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 1;
							break;
						}
						case 853: //For future use
						{
							currentIndex = currentIndex + 1;
							break;
						}
						case 854: //For future use
						{
							currentIndex = currentIndex + 1;
							break;
						}
						case 855: //Color Mode
						{
							currentIndex = currentIndex + 1;
							break;
						}
						case 856: //Zoom to Fit
						{
							//Zoom to Fit active by default in NG
							displayControlModel.ZoomToFitModeActive = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 4;
							break;
						}
						case 860: //Background - Solid Color Brush
						{
							var redValue = stringResource[(currentIndex)];
							var greenValue = stringResource[(currentIndex + 1)];
							var blueValue = stringResource[(currentIndex + 2)];
							var alphaValue = (255 - stringResource[(currentIndex + 3)]);
							// SMColor takes alpha first, then red, green and blue. The alpha uses
							// the same inversion as the ROI color.
							displayControlModel.BackgroundSolidFillColor = new SMColor((byte)alphaValue, redValue, greenValue, blueValue);
							currentIndex = currentIndex + 4;
							break;
						}
						case 864: //Background - Hatch Brush
						{
							var redValue = stringResource[(currentIndex)];
							var greenValue = stringResource[(currentIndex + 1)];
							var blueValue = stringResource[(currentIndex + 2)];
							var alphaValue = (255 - stringResource[(currentIndex + 3)]);
							displayControlModel.BackgroundHatchBackgroundColor = new SMColor((byte)alphaValue, redValue, greenValue, blueValue);
							currentIndex = currentIndex + 4;
							break;
						}
						case 868: //Fill Style
						{
							uint fillStyle = stringResource[(currentIndex)] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24);
							// A value outside these three cases leaves BackgroundFillStyle
							// unchanged.
							switch (fillStyle)
							{
								case (int)BrushFillStyle.Solid:
								{
									displayControlModel.BackgroundFillStyle = BackgroundFillStyle.SolidFill;
									break;
								}
								case (int)BrushFillStyle.HatchedBackground:
								{
									displayControlModel.BackgroundFillStyle = BackgroundFillStyle.HatchFill;
									break;
								}
								case (int)BrushFillStyle.LinearGradient: //Not supported by NG. Use default Fill Style
								{
									displayControlModel.BackgroundFillStyle = default(BackgroundFillStyle);
									break;
								}
							}
							currentIndex = currentIndex + 4;
							break;
						}
						case 872: //Hatch Style
						{
							uint hatchStyle = stringResource[(currentIndex)] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24);
							// Only these six styles are copied, cast by number, so
							// BackgroundHatchStyle must use the same numeric values as
							// System.Drawing HatchStyle. Any other value leaves the current style.
							switch (hatchStyle)
							{
								case (int)HatchStyle.Horizontal:
								case (int)HatchStyle.Vertical:
								case (int)HatchStyle.ForwardDiagonal:
								case (int)HatchStyle.BackwardDiagonal:
								case (int)HatchStyle.Cross:
								case (int)HatchStyle.DiagonalCross:
									displayControlModel.BackgroundHatchStyle = (BackgroundHatchStyle)hatchStyle;
									break;
							}
							currentIndex = currentIndex + 4;
							break;
						}
						case 876: //Grayscale boolean
						{
							// Only recorded here. The 16-bit palette itself is read in the
							// optional tail after 884.
							is16BitPaletteAvailable = (stringResource[currentIndex] == 0) ? false : true;
							currentIndex = currentIndex + 4;
							break;
						}
						case 880: //Display Mapping Mode - catered with case 812. Repetition
						{
							currentIndex = currentIndex + 4;
							break;
						}
					}
					// 884 is where the fixed header ends. The optional tail (contours, then the
					// 16-bit palette) is read once, then break leaves the while loop, so any bytes
					// after it are ignored.
					if (currentIndex == 884) //Start of block where header information is marked optional, processed if presisted as user defined co-coordinates might not be available
					{
						//Read ROI Descriptor Integer Data through contour plugin
						//This value indicates if user data was persisted into the CAR or not
						if (isUserDefinedCoordinates)
						{
							//Number of Contours
							if (!HasRemainingBytes(stringResource, currentIndex, 4))
							{
								return;
							}
							// numberOfContours is checked against at least 12 bytes per contour
							// header before the List is sized. A negative count fails
							// HasRemainingBytes and returns before new List would throw.
							int numberOfContours = (stringResource[currentIndex]) + (stringResource[(currentIndex + 1)] << 8) + (stringResource[(currentIndex + 2)] << 16) + (stringResource[(currentIndex + 3)] << 24);
							currentIndex = currentIndex + 4;
							// The multiplication uses a long, so a huge count cannot overflow int
							// and slip past the check.
							if (!HasRemainingBytes(stringResource, currentIndex, numberOfContours * 12L))
							{
								return;
							}
							List<Legacy.Contour> contourList = new List<Legacy.Contour>(numberOfContours);

							for (int contourIndex = 0; contourIndex < numberOfContours; contourIndex++)
							{
								if (!HasRemainingBytes(stringResource, currentIndex, 12))
								{
									return;
								}
								var contourObject = new Legacy.Contour();

								//Check Contour Type - ContourEnds, ContourSegments
								contourObject.contourType = (stringResource[(currentIndex)] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24));
								currentIndex = currentIndex + 4;

								//Check Contour Type - Freehand,PointCloud,Line,Rect,OrientedRect,Annulus,Arc,Polyline,FreehandPoints,DegenerateLine,DegeneratePt
								contourObject.roiType = (stringResource[(currentIndex)] + ((uint)stringResource[(currentIndex + 1)] << 8) + ((uint)stringResource[(currentIndex + 2)] << 16) + ((uint)stringResource[(currentIndex + 3)] << 24));
								currentIndex = currentIndex + 4;

								//Read number of integer pairs in this contour
								int noOfPoints = stringResource[(currentIndex)] + (stringResource[(currentIndex + 1)] << 8) + (stringResource[(currentIndex + 2)] << 16) + (stringResource[(currentIndex + 3)] << 24);
								currentIndex = currentIndex + 4;
								if (!HasRemainingBytes(stringResource, currentIndex, noOfPoints * 4L))
								{
									return;
								}

								for (int point = 0; point < noOfPoints; point++) //Read number of 32 bit integers for <point> points in contour
								{
									int value = stringResource[(currentIndex)] + (stringResource[(currentIndex + 1)] << 8) + (stringResource[(currentIndex + 2)] << 16) + (stringResource[(currentIndex + 3)] << 24);
									contourObject.points.Add(value);
									currentIndex = currentIndex + 4;
								}
								contourList.Add(contourObject);
							}
							displayControlModel.ROIDescriptorData = new Legacy.ROIDescriptor { contours = contourList };
						}

						//Read 16bit Palette
						if (is16BitPaletteAvailable)
						{
							// 65536 RGB triples means 196608 bytes must remain.
							if (!HasRemainingBytes(stringResource, currentIndex, 65536 * 3))
							{
								return;
							}
							RGB[] imaqRGBArray = new RGB[65536];
							int rgbIndex = 0;

							for (var index = 0; index < 65536; index++)
							{
								imaqRGBArray[index].Red = stringResource[(currentIndex + rgbIndex)];
								imaqRGBArray[index].Green = stringResource[(currentIndex + rgbIndex + 1)];
								imaqRGBArray[index].Blue = stringResource[(currentIndex + rgbIndex + 2)];
								rgbIndex = rgbIndex + 3;
							}

							displayControlModel.UserDefinedPalette16BitData = imaqRGBArray;
							currentIndex = currentIndex + 65536 * 3;
						}
						break;
					}
				}
			}
		}

		/// <summary>
		/// The subtraction is done in long, so index and count near int.MaxValue cannot overflow.
		/// For example, Length 10, index 8, count 3 gives 2 &gt;= 3, which is false. A negative
		/// index or count is rejected.
		/// </summary>
		private static bool HasRemainingBytes(byte[] data, int index, long count)
		{
			return count >= 0 && index >= 0 && data.Length - (long)index >= count;
		}

		// internal method to calculate offsets in case image display is resized in NG panel
		private void CalculateOffsets(SMRect NGDisplayControlBounds, Rectangle CGDisplayFrame, Rectangle CGElement, ref int xOffset, ref int yOffset)
		{
			xOffset = 0;
			yOffset = 0;

			// if the NG control is larger than the CGDisplayFrame, 
			// then we have to move the image up so that the toolbar and the image details are in the same location
			// only if the image display is smaller do we have toworry
			if (NGDisplayControlBounds.Height != CGDisplayFrame.Height)
			{
				// only do this if the offset is below the CGDisplay. (The Toolbar and other controls
				// are way down)
				if (CGElement.Y > CGDisplayFrame.Y)
				{
					// Only for elements that start below the CG frame's top. For example, an NG
					// height of 330 against a CG height of 310 moves the element down by 20. A
					// smaller NG control gives a negative offset.
					yOffset = (int)NGDisplayControlBounds.Height - CGDisplayFrame.Height;
				}
			}
			if (NGDisplayControlBounds.Width != CGDisplayFrame.Width)
			{
				// likewise, only do this if the horizontal offset is smaller
				if (CGElement.X > CGDisplayFrame.X)
				{
					// Same rule horizontally, for elements that start right of the frame's left
					// edge.
					xOffset = (int)NGDisplayControlBounds.Width - CGDisplayFrame.Width;
				}
			}
		}

		// update individual toolbar button visibility
		private void SetToolbarButtonVisibility(StdCluster pluginToolPalette, ToolbarControlModel toolbarControlModel)
		{
			/// <summary>
			/// The pluginToolPalette has several child elements
			/// <para />
			///  pluginToolPalette.DataDisplays[0] - Zoom using buttons/menu.
			/// <para />
			///  pluginToolPalette.DataDisplays[1] - Selection tool.
			/// <para/>
			/// pluginToolPalette.DataDisplays[2] - Pan tool.
			/// <para />
			/// pluginToolPalette.DataDisplays[3] - PointROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[4] - LineROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[5] - Rectangle ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[6] - Rotated Rectangle ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[7] - Polyline ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[8] - Polygon ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[9] - Freehand ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[10] - Closed Freehand ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[11] - Ellipse ROI.
			/// <para />
			/// pluginToolPalette.DataDisplays[12] - Annulus ROI.
			/// </summary>
			toolbarControlModel.ShowZoomIn = !pluginToolPalette.DataDisplays[0].Hidden;
			toolbarControlModel.ShowZoomOut = !pluginToolPalette.DataDisplays[0].Hidden;
			toolbarControlModel.ShowZoomToFit = !pluginToolPalette.DataDisplays[0].Hidden;
			toolbarControlModel.ShowZoomToOneHundred = !pluginToolPalette.DataDisplays[0].Hidden;
			toolbarControlModel.ShowZoomRectangularSelection = !pluginToolPalette.DataDisplays[0].Hidden;
			toolbarControlModel.ShowSelection = !pluginToolPalette.DataDisplays[1].Hidden;
			toolbarControlModel.ShowPan = !pluginToolPalette.DataDisplays[2].Hidden;
			toolbarControlModel.ShowPointROI = !pluginToolPalette.DataDisplays[3].Hidden;
			toolbarControlModel.ShowLineROI = !pluginToolPalette.DataDisplays[4].Hidden;
			toolbarControlModel.ShowRectangleROI = !pluginToolPalette.DataDisplays[5].Hidden;
			toolbarControlModel.ShowRotatedRectangleROI = !pluginToolPalette.DataDisplays[6].Hidden;
			toolbarControlModel.ShowPolylineROI = !pluginToolPalette.DataDisplays[7].Hidden;
			toolbarControlModel.ShowPolygonROI = !pluginToolPalette.DataDisplays[8].Hidden;
			toolbarControlModel.ShowFreehandROI = !pluginToolPalette.DataDisplays[9].Hidden;
			toolbarControlModel.ShowClosedFreehandROI = !pluginToolPalette.DataDisplays[10].Hidden;
			toolbarControlModel.ShowEllipseROI = !pluginToolPalette.DataDisplays[11].Hidden;
			toolbarControlModel.ShowAnnulusROI = !pluginToolPalette.DataDisplays[12].Hidden;
		}

		/// <summary>
		/// Calibrate NG layout bounds values
		/// </summary>
		/// <param name="totalBounds">Total bounds of CG Display Control</param>
		/// <param name="relativeElementBounds">Relative element bounds of the Plugin tool palette/ Zoom/ DataGrid,InfoBox portion</param>
		/// <param name="defaultNGWidth">The width of the NG ImageDisplayControl</param>
		/// <param name="defaultNGHeight">The Height of the NG ImageDisplayControl</param>
		/// <param name="defaultCGWidth">The width of the CG PluginToolPalette/ Zoom/ DataGrid,InfoBox respectively</param>
		/// <param name="defaultCGHeight">The height of the CG PluginToolPalette/ Zoom/ DataGrid,InfoBox respectively</param>
		/// <returns>The calculated bounds of the new NGElement</returns>
		private SMRect CalibrateBounds(Rectangle totalBounds, Rectangle relativeElementBounds, int defaultNGWidth, int defaultNGHeight, int defaultCGWidth, int defaultCGHeight, int xOffset, int yOffset)
		{
			// The result is absolute: object origin plus the element's relative position plus the
			// offset. Width and height are copied unchanged from the CG element.
			int resultX = totalBounds.X + relativeElementBounds.X + xOffset;
			int resultY = totalBounds.Y + relativeElementBounds.Y + yOffset;
			int resultWidth = relativeElementBounds.Width;
			int resultHeight = relativeElementBounds.Height;

			return new SMRect(resultX, resultY, resultWidth, resultHeight);
		}

		#endregion // Private Procs

		#region Public Procs

		/// <summary>
		/// Other refnums of class "IMAQImage" with a different type name are not handled here.
		/// </summary>
		bool IRefnumConverter.SupportsRefnumType(string className, string typeName)
		{
			//There are multiple refnum types that share the class "IMAQImage" like Display, Mask, Image, etc.
			//However, this conversion is only dealing with the display with the type name "IMAQImage".
			return className == "IMAQImage" && typeName == "IMAQImage";
		}

		object IRefnumConverter.ConvertRefnumValue(ValueConversionContext context, object value)
		{ 
			// The incoming value is ignored; every value becomes a new TagRefnum.
			return new TagRefnum();
		}

		Task<TypeConversionResult> IRefnumConverter.ConvertRefnumTypeAsync(RefnumType refnumType, ITypeConverter typeConverter, IMessageLog errorLog)
		{
			// The result is a stub refnum type named only by this qualified name.
			return Task.FromResult(new TypeConversionResult(UdrTypeHelpers.CreateStubType(new QualifiedName(new[] { "NI", "Vision", "Core", "Core UDR", "VisionCommon.udr", "IMAQImage" }), RefnumOrTag.TypeRefnum)));
		}

		#endregion // Public Procs

	}

	internal static class VisionConversionMessageFactory
	{
		/// <summary>
		/// DisplayControlNotSupported
		/// </summary>
		/// <param name="param">parent type the display control was placed in</param>
		/// <returns></returns>
		public static ConversionMessage DisplayControlNotSupported(string param)
		{
			// LocalizedStrings.DisplayControlNotSupported must contain a {0} slot for the parent
			// type. The message is logged at Message level.
			return new GenericConversionMessageConstructor(VisionConversionMessageId.DisplayControlNotSupported,
				string.Format(LocalizedStrings.DisplayControlNotSupported, param),
				MessageLevel.Message);
		}

		/// <summary>
		/// Exists only because the ConversionMessage constructor must be reached through a
		/// subclass.
		/// </summary>
		private class GenericConversionMessageConstructor
			: ConversionMessage
		{
			internal GenericConversionMessageConstructor(string messageId, string messageText, MessageLevel level, params MessageTag[] messageTags)
				: base(messageId, messageText, level, messageTags)
			{
			}
		}
	}
}
