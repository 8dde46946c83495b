/*
 * Called when a Darkness fade has finished.
 */
public delegate void Callback();
