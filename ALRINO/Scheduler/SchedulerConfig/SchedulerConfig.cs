/*
 * Reads scheduler settings from Scheduler.exe.xml in the install folder for COM clients, through
 * an explicit interface with fixed GUIDs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;

using ALRINO.Profile;

namespace ALRINO.Scheduler
{
    [GuidAttribute("ADA80AF6-2EBA-482c-895E-A0D6C645FEC9")]
    public interface _SchedulerConfig
    {
        double SunDownAlt { get; }
    }

    [GuidAttribute("447D2319-8B28-311A-9D9F-2E933F9B720D")]
    [ClassInterface(ClassInterfaceType.None)]
    public class SchedulerConfig : _SchedulerConfig
    {
        private Xml P;

        public SchedulerConfig()
        {
            // locate the installation directory from the calling assembly's path
            string dir = Assembly.GetCallingAssembly().Location;
            // For example, C:\App\SchedulerConfig\bin\Debug\x.dll is cut back to C:\App; an
            // assembly outside that layout uses its own folder instead.
            int i = dir.LastIndexOf("\\SchedulerConfig\\bin\\");
            if (i == -1)
                i = dir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
            dir = dir.Remove(i, dir.Length - i);

            P = new Xml(dir + "\\Scheduler.exe.xml");
        }

        /// <summary>
        /// The value is read each time it is requested, with -12 degrees passed as the default.
        /// </summary>
        public Double SunDownAlt { get { return P.GetValue("engine", "sun down altitude", -12d); } }
    }

};
