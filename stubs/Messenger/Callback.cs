// Stand-in for Advanced C# Messenger: the listener delegates Callback and Callback<T>.

public delegate void Callback();

public delegate void Callback<T>(T arg1);
