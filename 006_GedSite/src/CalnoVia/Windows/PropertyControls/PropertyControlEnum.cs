using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalnoVia.Properties;

namespace CalnoVia.PropertyControls
{
    /// <summary>
    /// A value chosen from a list: the values of an enum definition, or the data list that the
    /// definition's source attribute names (<see cref="PropertiesContext.GetDataList"/>), read each
    /// time the value is shown. A value that the list lacks is shown as it is. (A Windows Forms combo
    /// box: FlatCake's FlatComboBox overflows the stack under Mono in FlatListBox.ForeColor.)
    /// </summary>
    public class PropertyControlEnum : PropertyControl
    {
        private readonly ComboBox _comboBox;
        private bool _showing;

        public PropertyControlEnum(PropertiesContext propertiesContext, PropertyDefinition definition)
            : base(propertiesContext, definition, 26)
        {
            _comboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            _comboBox.SelectedIndexChanged += (sender, e) =>
            {
                if (!_showing && _comboBox.SelectedItem != null)
                {
                    OnPropertyValueChanged();
                }
            };
            Editor.Controls.Add(_comboBox);
        }

        public override string PropertyValue
        {
            get => (_comboBox.SelectedItem as IPropertySourceListItem)?.Key ?? string.Empty;
            set
            {
                _showing = true;
                var items = GetItems();
                var selected = items.FirstOrDefault(item => item.Key == value);
                if (selected == null && !string.IsNullOrEmpty(value))
                {
                    selected = new PropertySourceListItem(value, value);
                    items.Add(selected);
                }
                _comboBox.Items.Clear();
                _comboBox.Items.AddRange(items.Cast<object>().ToArray());
                _comboBox.SelectedItem = selected;
                _showing = false;
            }
        }

        private List<IPropertySourceListItem> GetItems()
        {
            string source = Definition.GetAttribute("source");
            var items = source.Length > 0
                ? PropertiesContext.GetDataList(source)
                : ((PropertyDefinitionEnum)Definition).Values;
            return items.ToList();
        }
    }
}
