/*
 * Lets the panel designer treat a display control and its toolbar and image-information controls
 * as one group. The display side reports the elements that travel with it: the model of each
 * follower control, plus the panel label when one exists. The toolbar and image-information
 * adapters each wrap one model and pass owner, lock state and X/Y offset straight through to it,
 * so the grouping logic reads and writes these values on the model itself. Initialize must run
 * with the matching model type before any property is read, because the properties use the stored
 * model without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.PanelCommon.SourceModel;
using NationalInstruments.SourceModel;

namespace NationalInstruments.VisionCommon
{
    /// <summary>
    /// Registered for DisplayControlModel, so this is the group reporter for display controls only.
    /// </summary>
    [ExportHasGroupedControls(typeof(DisplayControlModel))]
    public sealed class DisplayHasGroupedControls : IHasGroupedControls
    {
        /// <summary>
        /// Set only by Initialize and null until then.
        /// </summary>
        private DisplayControlModel _dcModel;

        /// <summary>
        /// Gets the grouped controls
        /// </summary>
        public IEnumerable<IViewElement> Controls
        {
            get
            {
                // Select runs lazily, so the follower list is read when the caller enumerates the
                // result, not when the getter runs.
                IEnumerable<IViewElement> controls = _dcModel.FollowerControls.Select(control => control.Model);

                IViewElement label = _dcModel.ToPanelControl().Label;
                // The label goes last and only when it exists; for example, two followers plus a
                // label give three elements with the label third, and without a label only the two
                // followers are returned.
                if (label != null)
                {
                    controls = controls.Append(label);
                }
                return controls;
            }
        }

        /// <summary>
        /// Initialize the DisplayHasGroupedControls
        /// </summary>
        /// <param name="element"> The IViewElement </param>
        public void Initialize(IViewElement element)
        {
            // The as cast gives null both for a null element and for any other model type, so both
            // cases throw the ArgumentException.
            _dcModel = element as DisplayControlModel;
            if (_dcModel == null)
            {
                throw new ArgumentException("DisplayHasGroupedControls must be initialized with a DisplayControlModel!");
            }
        }
    }

    /// <summary>
    /// Adapter that exposes a toolbar model's grouping state; every member reads or writes the
    /// wrapped model directly.
    /// </summary>
    [ExportGroupedControl(typeof(ToolbarControlModel))]
    internal class ToolbarGroupedControl : IGroupedControl
    {
        private ToolbarControlModel _toolbarModel;

        /// <summary>
        /// Grouped Control owner
        /// </summary>
        public IViewElement GroupedControlOwner
        {
            get
            {
                // The owner comes from the toolbar model's Leader, so the group owner is whatever
                // element that model itself names.
                return _toolbarModel.Leader;
            }
        }

        /// <summary>
        /// Grouped Control Lock
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _toolbarModel.Locked;
            }
            set
            {
                // Writes go straight to the model; this setter opens no transaction.
                _toolbarModel.Locked = value;
            }
        }

        /// <summary>
        /// Offset X
        /// </summary>
        public float OffsetX
        {
            get
            {
                return _toolbarModel.OffsetX;
            }
            set
            {
                _toolbarModel.OffsetX = value;
            }
        }

        /// <summary>
        /// OffsetY
        /// </summary>
        public float OffsetY
        {
            get
            {
                return _toolbarModel.OffsetY;
            }
            set
            {
                _toolbarModel.OffsetY = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="element">The IViewElement</param>
        public void Initialize(IViewElement element)
        {
            _toolbarModel = element as ToolbarControlModel;
            if (_toolbarModel == null)
            {
                throw new ArgumentException("ToolbarGroupedControl must be initialized with a ToolbarControlModel!");
            }
        }

        /// <summary>
        /// ReParent
        /// </summary>
        /// <param name="oldOwner">The old owner</param>
        /// <param name="newOwner">The new owner</param>
        public void Reparent(IViewElement oldOwner, IViewElement newOwner)
        {
        }
    }

    /// <summary>
    /// Same adapter pattern as the toolbar one, applied to the image-information model.
    /// </summary>
    [ExportGroupedControl(typeof(ImageInformationControlModel))]
    internal class ImageInformationGroupedControl : IGroupedControl
    {
        private ImageInformationControlModel _imageInformationModel;

        /// <summary>
        /// Grouped Control owner
        /// </summary>
        public IViewElement GroupedControlOwner
        {
            get
            {
                return _imageInformationModel.Leader;
            }
        }

        /// <summary>
        /// Grouped Control Lock
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _imageInformationModel.Locked;
            }
            set
            {
                _imageInformationModel.Locked = value;
            }
        }

        /// <summary>
        /// Offset X
        /// </summary>
        public float OffsetX
        {
            get
            {
                return _imageInformationModel.OffsetX;
            }
            set
            {
                _imageInformationModel.OffsetX = value;
            }
        }

        /// <summary>
        /// OffsetY
        /// </summary>
        public float OffsetY
        {
            get
            {
                return _imageInformationModel.OffsetY;
            }
            set
            {
                _imageInformationModel.OffsetY = value;
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="element">The IViewElement</param>
        public void Initialize(IViewElement element)
        {
            // As with the toolbar adapter, a null or mismatched element throws here rather than
            // leaving a null field in place.
            _imageInformationModel = element as ImageInformationControlModel;
            if (_imageInformationModel == null)
            {
                throw new ArgumentException("ImageInformationGroupedControl must be initialized with a ImageInformationControlModel!");
            }
        }

        /// <summary>
        /// ReParent
        /// </summary>
        /// <param name="oldOwner">The old owner</param>
        /// <param name="newOwner">The new owner</param>
        public void Reparent(IViewElement oldOwner, IViewElement newOwner)
        {
        }
    }
}
