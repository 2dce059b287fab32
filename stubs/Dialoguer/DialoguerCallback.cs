// Stand-in for Dialoguer: DialoguerCallback, run when a started dialogue has ended.
public delegate void DialoguerCallback();
