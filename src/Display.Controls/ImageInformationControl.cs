using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// The display's image-information bar: the pieces of <see cref="DisplayControl.InfoPieces"/> its Show properties select.
    /// </summary>
    public class ImageInformationControl : UserControl
    {
        /// <summary>
        /// The display's information: image size, image type, pixel value under the mouse, ROI, zoom.
        /// </summary>
        public static readonly DependencyProperty InfoPiecesProperty = DependencyProperty.Register(
            nameof(InfoPieces), typeof(string[]), typeof(ImageInformationControl),
            new PropertyMetadata(null, (d, e) => ((ImageInformationControl)d).ShowInformation()));

        private readonly bool[] _shown = { true, true, true, true, true };
        private readonly TextBlock _text = new TextBlock { TextTrimming = TextTrimming.CharacterEllipsis, VerticalAlignment = VerticalAlignment.Center };

        /// <summary>
        /// Creates the bar with every piece shown.
        /// </summary>
        public ImageInformationControl()
        {
            Content = _text;
        }

        /// <summary>
        /// Gets or sets the display's information pieces.
        /// </summary>
        public string[] InfoPieces
        {
            get { return (string[])GetValue(InfoPiecesProperty); }
            set { SetValue(InfoPiecesProperty, value); }
        }

        /// <summary>Whether the image size is shown.</summary>
        public bool ShowImageSize
        {
            get { return _shown[DisplayControl.ImageSizePiece]; }
            set { Show(DisplayControl.ImageSizePiece, value); }
        }

        /// <summary>Whether the image type is shown.</summary>
        public bool ShowImageType
        {
            get { return _shown[DisplayControl.ImageTypePiece]; }
            set { Show(DisplayControl.ImageTypePiece, value); }
        }

        /// <summary>Whether the pixel value under the mouse is shown.</summary>
        public bool ShowPixelValue
        {
            get { return _shown[DisplayControl.PixelValuePiece]; }
            set { Show(DisplayControl.PixelValuePiece, value); }
        }

        /// <summary>Whether the ROI is shown.</summary>
        public bool ShowROIInfo
        {
            get { return _shown[DisplayControl.ROIPiece]; }
            set { Show(DisplayControl.ROIPiece, value); }
        }

        /// <summary>Whether the zoom is shown.</summary>
        public bool ShowZoomValue
        {
            get { return _shown[DisplayControl.ZoomPiece]; }
            set { Show(DisplayControl.ZoomPiece, value); }
        }

        private void Show(int piece, bool shown)
        {
            _shown[piece] = shown;
            ShowInformation();
        }

        private void ShowInformation()
        {
            var pieces = InfoPieces ?? new string[0];
            _text.Text = string.Join("   ", pieces.Where((piece, index) => index < _shown.Length && _shown[index] && !string.IsNullOrEmpty(piece)));
        }
    }
}
