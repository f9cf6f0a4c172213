/*
 * Shows the default style of a WPF framework element as indented XAML text. ElementTypes supplies
 * the candidate types, built once and cached. Changing the combo box selection runs ShowStyle,
 * which creates an instance of the chosen type, reads its default style key, finds the matching
 * style in application resources and serializes it into the text box.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Xml;

namespace StyleSnooper
{
    /// <summary>
    /// Interaction logic for Window1.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        /// <summary>
        /// Cache for ElementTypes; null until the property is first read.
        /// </summary>
        private Type[] elementTypes;

        public Window1()
        {
            InitializeComponent();

            typeComboBox.SelectionChanged += new SelectionChangedEventHandler(ShowStyle);
            // This runs after the handler is attached, so a selection change that follows Button
            // becoming current is handled by ShowStyle.
            CollectionViewSource.GetDefaultView(ElementTypes).MoveCurrentTo(typeof(Button));
        }

        public Type[] ElementTypes
        {
            get
            {
                if (elementTypes == null)
                {
                    Assembly wpfAssembly = typeof(FrameworkElement).Assembly;

                    List<Type> list = new List<Type>();
                    // Keeps only public, concrete, non-generic FrameworkElement types with a
                    // parameterless constructor, because ShowStyle creates each one through
                    // Activator.CreateInstance.
                    foreach (Type type in wpfAssembly.GetTypes())
                        if (type.IsPublic &&
                            !type.IsAbstract &&
                            !type.ContainsGenericParameters &&
                            typeof(FrameworkElement).IsAssignableFrom(type) &&
                            type.GetConstructor(Type.EmptyTypes) != null)
                        {
                            list.Add(type);
                        }

                    elementTypes = list.ToArray();
                    // Ordinal comparison on the short Name, so namespaces play no part in the
                    // order.
                    Array.Sort(elementTypes, delegate(Type typeA, Type typeB) { return string.CompareOrdinal(typeA.Name, typeB.Name); });
                }
                return elementTypes;
            }
        }

        void ShowStyle(object sender, SelectionChangedEventArgs e)
        {
            Type type = typeComboBox.SelectedValue as Type;
            if (type != null)
            {
                string displayText = "[Style not found]";
                // The default style key is read from an instance, so a throwaway element is
                // created just to get it.
                FrameworkElement fe = (FrameworkElement)Activator.CreateInstance(type);
                object obj = fe.GetValue(FrameworkElement.DefaultStyleKeyProperty);
                if (obj != null)
                {
                    // TryFindResource yields null when no resource matches, which leaves the
                    // not-found text in place.
                    Style style = Application.Current.TryFindResource(obj) as Style;
                    if (style != null)
                    {
                        try
                        {
                            StringWriter sw = new StringWriter();
                            XmlTextWriter xw = new XmlTextWriter(sw);
                            xw.Formatting = Formatting.Indented;
                            XamlWriter.Save(style, xw);
                            displayText = sw.ToString();
                        }
                        catch (Exception ex)
                        {
                            // A serialization failure is shown in the text box with the full
                            // exception instead of propagating out of the handler.
                            displayText = "[Exception thrown while serializing style]" + Environment.NewLine +
                                Environment.NewLine +
                                ex.ToString();
                        }
                    }
                }
                styleTextBox.Text = displayText;
            }
        }
    }
}
