/*
 * Markup reference to a named element that returns null in the designer instead of resolving the
 * name, and otherwise behaves as the base Reference. ContentProperty lets the name be written as
 * element content.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Markup;

namespace VelmeRia
{
    [ContentProperty("Name")]
    public class Reference : System.Windows.Markup.Reference 
    {
        public Reference()
            : base() { }

        public Reference(string name)
            : base(name) { }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider == null)
            {
                throw new ArgumentNullException("serviceProvider");
            }

            var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (target != null)
            {
                var element = target.TargetObject as DependencyObject;
                if (element != null && DesignerProperties.GetIsInDesignMode(element))
                {
                    return null;
                }
            }

            return base.ProvideValue(serviceProvider);
        }
    }
}
