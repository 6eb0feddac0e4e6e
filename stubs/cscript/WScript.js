// STAND-IN for Windows Script Host's WScript object, loaded into node by cscript.exe: only the
// members the receiver's filter scripts use.
var fs = require('fs');
global.WScript = {
	StdIn: { ReadAll: function () { return fs.readFileSync(0, 'utf8'); } },
	StdOut: { Write: function (s) { fs.writeSync(1, String(s)); } }
};
