// Stand-in for Silverlight's XAML parser, behind Application.LoadComponent: builds a .xaml onto its
// component. Default xmlns: the stand-in's System.Windows* types; clr-namespace: types of any loaded
// assembly. Attributes are converted to the property type; x:Name goes to the component's name scope.
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Markup;
using System.Xml.Linq;

namespace System.Windows
{
    internal static class Xaml
    {
        private static readonly XName XName = XName.Get("Name", "http://schemas.microsoft.com/winfx/2006/xaml");

        internal static void Load(object component, Stream xaml)
        {
            var names = new Dictionary<string, object>();
            if (component is FrameworkElement element) element.names = names;
            Fill(component, XDocument.Load(xaml).Root, names);
        }

        private static object Build(XNode node, Dictionary<string, object> names)
        {
            if (node is not XElement el) return (node as XText)?.Value.Trim() is { Length: > 0 } text ? text : null;
            var type = TypeOf(el.Name);
            if (type.IsEnum) return Enum.Parse(type, el.Value.Trim());
            var obj = Activator.CreateInstance(type);
            Fill(obj, el, names);
            return obj;
        }

        private static void Fill(object obj, XElement el, Dictionary<string, object> names)
        {
            var type = obj.GetType();
            // The only markup extension recognised is "{Binding ". Its whole text up to the
            // closing brace becomes Path, so "{Binding Path=X, Mode=TwoWay}" becomes the path
            // "Path=X, Mode=TwoWay". Other extensions, such as {StaticResource}, reach the type
            // converter as plain text, where Silverlight's parser resolves them.
            foreach (var a in el.Attributes())
            {
                var name = a.Name.LocalName;
                var dot = name.Split('.');
                if (a.Name == XName)
                {
                    names[a.Value] = obj;
                    type.GetProperty("Name")?.SetValue(obj, a.Value);
                }
                else if (a.IsNamespaceDeclaration || a.Name.Namespace != XNamespace.None) { }
                else if (dot.Length == 2)
                {
                    var set = TypeOf(el.GetDefaultNamespace() + dot[0]).GetMethod("Set" + dot[1]);
                    set.Invoke(null, [obj, Convert(a.Value, set.GetParameters()[1].ParameterType)]);
                }
                else if (a.Value.StartsWith("{Binding "))
                    ((FrameworkElement)obj).SetBinding((DependencyProperty)type.GetField(name + "Property").GetValue(null), new Binding(a.Value[9..^1].Trim()));
                else
                {
                    var property = type.GetProperty(name);
                    property.SetValue(obj, Convert(a.Value, property.PropertyType));
                }
            }

            var content = new List<object>();
            foreach (var node in el.Nodes())
            {
                var dot = (node as XElement)?.Name.LocalName.Split('.');
                if (dot?.Length != 2)
                {
                    if (Build(node, names) is { } item) content.Add(item);
                    continue;
                }
                var owner = TypeOf(((XElement)node).Name.Namespace + dot[0]);
                var items = ((XElement)node).Nodes().Select(n => Build(n, names)).OfType<object>().ToList();
                if (owner.IsInstanceOfType(obj)) Put(obj, type.GetProperty(dot[1]), items);
                else
                {
                    var list = (IList)owner.GetMethod("Get" + dot[1]).Invoke(null, [obj]);
                    items.ForEach(i => list.Add(i));
                }
            }
            if (content.Count > 0) Put(obj, type.GetProperty(type.GetCustomAttribute<ContentPropertyAttribute>().Name), content);
        }

        private static void Put(object obj, PropertyInfo property, List<object> items)
        {
            if (property.GetValue(obj) is IList list) items.ForEach(i => list.Add(i));
            else property.SetValue(obj, Convert(items.Single(), property.PropertyType));
        }

        private static object Convert(object value, Type type)
        {
            return value is string text && !type.IsAssignableFrom(typeof(string)) ? TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text) : value;
        }

        private static Type TypeOf(XName name)
        {
            var ns = name.NamespaceName;
            // The ";assembly=" part of a clr-namespace is ignored, and the first loaded assembly
            // that has the type wins. Default names are matched by type name alone.
            return ns.StartsWith("clr-namespace:")
                ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(ns[14..].Split(';')[0] + "." + name.LocalName)).First(t => t != null)
                : typeof(Xaml).Assembly.GetTypes().First(t => t.IsPublic && t.Name == name.LocalName && t.Namespace.StartsWith("System.Windows"));
        }
    }
}
