/*
 * A listener of an EventManager event that takes no argument.
 */
public delegate void EventHandler();
