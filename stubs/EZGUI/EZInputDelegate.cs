// Stand-in for EZ GUI's EZInputDelegate: the handler type that UIButton.AddInputDelegate takes.
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
