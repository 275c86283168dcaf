/*
 * Bridges a view event to an ICommand. When attached, it finds the event named EventName on the
 * view's runtime type by reflection, builds a delegate to the private OnEvent handler and
 * subscribes it. It also copies the view's binding context now and on every later change, so
 * Command and CommandParameter bindings resolve against the view's data. Detaching removes both
 * subscriptions through the stored event info and delegate.
 */
using System.Reflection;
using System.Windows.Input;

namespace galnoVo.Maui.AppSource.Behaviors;

/// <summary>
/// Runs Command with CommandParameter each time the view raises the event named EventName.
/// </summary>
public class EventToCommandBehavior : Behavior<View>
{
    public static readonly BindableProperty CommandProperty =
        BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

    public static readonly BindableProperty CommandParameterProperty =
        BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior));

    private View view;
    private EventInfo eventInfo;
    private Delegate handler;

    public string EventName { get; set; }

    public ICommand Command
    {
        get => (ICommand)GetValue(CommandProperty);
        set => SetValue(CommandProperty, value);
    }

    public object CommandParameter
    {
        get => GetValue(CommandParameterProperty);
        set => SetValue(CommandParameterProperty, value);
    }

    protected override void OnAttachedTo(View bindable)
    {
        base.OnAttachedTo(bindable);
        view = bindable;
        // A behavior does not inherit its view's binding context by itself.
        BindingContext = bindable.BindingContext;
        bindable.BindingContextChanged += OnViewBindingContextChanged;
        // EventName must be set before attaching and name a public event of the view's runtime
        // type; otherwise eventInfo is null and the next statement throws.
        eventInfo = bindable.GetType().GetEvent(EventName);
        // OnEvent's (object, EventArgs) signature binds to any handler type whose event arguments
        // derive from EventArgs, because CreateDelegate accepts more general parameter types.
        handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this,
            typeof(EventToCommandBehavior).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance));
        eventInfo.AddEventHandler(bindable, handler);
    }

    protected override void OnDetachingFrom(View bindable)
    {
        eventInfo.RemoveEventHandler(bindable, handler);
        bindable.BindingContextChanged -= OnViewBindingContextChanged;
        base.OnDetachingFrom(bindable);
    }

    private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = view.BindingContext;

    private void OnEvent(object sender, EventArgs e)
    {
        // A null command, or one that refuses the parameter, lets the event pass with no effect.
        if (Command?.CanExecute(CommandParameter) == true)
            Command.Execute(CommandParameter);
    }
}
