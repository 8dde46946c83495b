/*
 * A listener of an EventManager event that takes the argument given to Invoke.
 */
public delegate void EventHandlerArg(object arg);
