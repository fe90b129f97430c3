// Stand-in for Microsoft.Maui.Controls' bindable objects: property values with defaults, a parent chain, bindings read on demand.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Microsoft.Maui.Controls;

public enum BindingMode { Default, TwoWay, OneWay }

public sealed class BindableProperty
{
    BindableProperty(string propertyName, object defaultValue)
    {
        PropertyName = propertyName;
        DefaultValue = defaultValue;
    }

    public string PropertyName { get; }
    public object DefaultValue { get; }

    /// <summary>
    /// The default binding mode is dropped here; MAUI keeps it as the property's
    /// DefaultBindingMode, which a binding in Default mode uses.
    /// </summary>
    public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay)
        => new(propertyName, defaultValue ?? (returnType.IsValueType ? Activator.CreateInstance(returnType) : null));
}

public class BindingBase
{
    public BindingMode Mode { get; set; }
}

public class Binding : BindingBase
{
    public Binding() { }

    public Binding(string path, object source = null)
    {
        Path = path;
        Source = source;
    }

    public string Path { get; set; } = ".";
    public object Source { get; set; }

    internal object Resolve(object context)
    {
        var value = Source ?? context;
        if (Path == ".")
            return value;
        foreach (var part in Path.Split('.'))
            value = value?.GetType().GetProperty(part)?.GetValue(value);
        return value;
    }
}

public class BindableObject : INotifyPropertyChanged
{
    readonly Dictionary<BindableProperty, object> values = new();
    readonly Dictionary<BindableProperty, Binding> bindings = new();
    object bindingContext;

    public event PropertyChangedEventHandler PropertyChanged;

    public object BindingContext
    {
        get => bindingContext ?? (this as Element)?.Parent?.BindingContext;
        set
        {
            bindingContext = value;
            OnPropertyChanged();
        }
    }

    public object GetValue(BindableProperty property)
        => bindings.TryGetValue(property, out var binding) ? binding.Resolve(BindingContext)
            : values.TryGetValue(property, out var value) ? value : property.DefaultValue;

    /// <summary>
    /// Always raises PropertyChanged, even when the value is unchanged; MAUI raises it only when
    /// the stored value changes.
    /// </summary>
    public void SetValue(BindableProperty property, object value)
    {
        bindings.Remove(property);
        values[property] = value;
        OnPropertyChanged(property.PropertyName);
    }

    /// <summary>
    /// Only records the binding; MAUI applies it at once, pushing the source value into the
    /// property and updating it on each source change.
    /// </summary>
    public void SetBinding(BindableProperty property, Binding binding) => bindings[property] = binding;

    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}

public static class BindableObjectExtensions
{
    public static void SetBinding(this BindableObject self, BindableProperty property, string path) => self.SetBinding(property, new Binding(path));

    // The stand-in shows the light theme.
    public static void SetAppTheme<T>(this BindableObject self, BindableProperty property, T light, T dark) => self.SetValue(property, light);
}

public class Element : BindableObject
{
    Element parent;

    public Element Parent
    {
        get => parent;
        set
        {
            if (parent == value)
                return;
            parent = value;
            OnParentSet();
        }
    }

    public IElementHandler Handler { get; set; }

    // A child that this element holds gets it as its parent.
    internal T Adopt<T>(T child) where T : Element
    {
        if (child != null)
            child.Parent = this;
        return child;
    }

    protected virtual void OnParentSet() { }
}

public class ElementCollection<T>(Element owner) : Collection<T> where T : Element
{
    protected override void InsertItem(int index, T item)
    {
        base.InsertItem(index, owner.Adopt(item));
    }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ContentPropertyAttribute(string name) : Attribute
{
    public string Name { get; } = name;
}

public class ResourceDictionary : Dictionary<string, object>
{
    public void Add(Style implicitStyle) => this[implicitStyle.TargetType.FullName] = implicitStyle;
}
