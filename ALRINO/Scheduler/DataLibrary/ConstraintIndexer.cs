/*
 * Wraps a caller-supplied Constraint array, keeping the same array reference, so the setter and
 * the Constraints property act on the caller's array. The integer indexer returns null instead of
 * throwing when access fails. The string indexer scans in order and returns the first constraint
 * whose Name matches exactly, or null if none does.
 */
using System;
using System.Data;			// ADO.NET
using System.Data.OleDb;	// ADO.NET
using System.Collections;

namespace ALRINO.Scheduler
{
	public class ConstraintIndexer
    {
        // Members
        private Constraint [] m_Constraints;

        // Constructor
        public ConstraintIndexer(Constraint [] CArray)
        {
            m_Constraints = CArray;
        }

        // Indexers
        public Constraint this[int Index]
        {
            get 
            {
                // An index outside the array is reported as null rather than as an exception.
                try
                {
                    return m_Constraints[Index];
                }
                catch
                {
                    return null;
                }
            }
            set { m_Constraints[Index] = value; }
        }
        public Constraint this[string Name]
        {
            get 
            {
                for (int i = 0; i < m_Constraints.Length; ++i)
                {
                    // This is an ordinal, case-sensitive string comparison.
                    if (Name == m_Constraints[i].Name)
                        return m_Constraints[i];
                }
                return null;
            }    
        }

        // Properties
        public Constraint[] Constraints
        {
            get { return m_Constraints; }
        }

        // Foreach enumerator
        [System.Runtime.InteropServices.DispId(-4)] // set the DISPID for enumeration, needs special handling when compiled as COM
        public System.Collections.IEnumerator GetEnumerator()
        {
            return m_Constraints.GetEnumerator();
        }
        public int Length
        {
            get { return m_Constraints.Length; }
        }
    }
}
