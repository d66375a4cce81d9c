// Stand-in for LabVIEW NXG's NationalInstruments.Controls.Shell: the factories of the editors that show commands; not the real SDK.
using NationalInstruments.Core;
using NationalInstruments.DataTypes;

namespace NationalInstruments.Controls.Shell
{
    /// <summary>
    /// Lays out the commands of a group.
    /// </summary>
    public interface ICommandVisualLayoutFactory
    {
    }

    /// <summary>
    /// Shows a checkable command as a toggle button.
    /// </summary>
    public class ToggleButtonFactory
    {
    }

    /// <summary>
    /// Shows a <see cref="ChoiceCommandParameter"/> command as a combo box of its choices.
    /// </summary>
    public class ChoiceComboBoxFactory
    {
        public static ChoiceComboBoxFactory ForConfigurationPane { get; } = new ChoiceComboBoxFactory();
    }

    /// <summary>
    /// Shows a color command as a color box.
    /// </summary>
    public class ColorBoxFactory
    {
        public static ColorBoxFactory ForColorOnlyConfigurationPane { get; } = new ColorBoxFactory();
    }

    /// <summary>
    /// Shows a command as a button that executes it.
    /// </summary>
    public class ButtonFactory
    {
        public static ButtonFactory ForConfigurationPane { get; } = new ButtonFactory();
    }

    /// <summary>
    /// Shows a value command as a numeric text box of the data type that accepts the values of the range.
    /// </summary>
    public class NumericTextBoxFactory
    {
        public NumericTextBoxFactory(NIType dataType, object range)
        {
            DataType = dataType;
            Range = range;
        }

        public NIType DataType { get; }

        /// <summary>
        /// The <see cref="Range{T}"/> of values accepted.
        /// </summary>
        public object Range { get; }
    }
}
