// The VOEvent Receiver's default event filter, run by cscript.exe with the event message on
// standard input. It writes "name|message": the name is the event's IVORN after its '#' (or its
// last '/'), the message says which event it was. A message with no IVORN writes nothing, which
// the receiver takes as a silent rejection.
var xml = WScript.StdIn.ReadAll();
var m = /<(?:\w+:)?VOEvent\b[^>]*\bivorn\s*=\s*"([^"]*)"/.exec(xml);
if (m) {
	var ivorn = m[1];
	var cut = Math.max(ivorn.lastIndexOf("#"), ivorn.lastIndexOf("/"));
	WScript.StdOut.Write(ivorn.substring(cut + 1) + "|New event " + ivorn);
}
