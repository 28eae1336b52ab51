using System.Diagnostics;
using System;
using System.Xml.Serialization;
using UnityEngine;

namespace LibNoise.Unity
{
    /// <summary>
    /// Base for noise modules that read from a fixed number of source modules.
    /// </summary>
    public abstract class ModuleBase : IDisposable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="count">The number of source modules required by the module.</param>
        protected ModuleBase(Int32 count)
        {
            // A count of 0 leaves m_modules null, and SourceModuleCount then reports 0.
            if ( count > 0 )
            {
                m_modules = new ModuleBase[count];
            }
        }

        #region Interface
        /// <summary>
        /// Return the output value for the given input coordinates.
        /// </summary>
        /// <param name="x">The x-coordinate of the input value.</param>
        /// <param name="y">The y-coordinate of the input value.</param>
        /// <param name="z">The z-coordinate of the input value.</param> 
        public abstract double GetValue(double x, double y, double z);

        /// <summary>
        /// The source module (child/parent).
        /// </summary>
        /// <param name="index">The index of the source module.</param>
        /// <returns>Returns the source module with the given index.</returns>
        public virtual ModuleBase this[Int32 index]
        {
            get
            {
                // Debug.Assert runs only in builds with DEBUG defined. The explicit checks below
                // always run.
                System.Diagnostics.Debug.Assert( m_modules != null );
                System.Diagnostics.Debug.Assert( m_modules.Length != 0 );

                if ( index < 0 || index >= m_modules.Length )
                {
                    throw new ArgumentOutOfRangeException();
                }
                // An unset slot throws instead of returning null.
                if ( m_modules[index] == null )
                {
                    throw new ArgumentNullException();
                }
                return m_modules[index];
            }
            set
            {
                System.Diagnostics.Debug.Assert( m_modules.Length != 0 );

                if ( index < 0 || index >= m_modules.Length )
                {
                    throw new ArgumentOutOfRangeException();
                }
                // null is rejected, so a slot cannot be emptied through the indexer.
                if ( value == null )
                {
                    throw new ArgumentNullException();
                }
                m_modules[index] = value;
            }
        }
        protected ModuleBase[] m_modules = null;

        /// <summary>
        /// Gets the number of source modules.
        /// </summary>
        public Int32 SourceModuleCount
        {
            get { return m_modules == null ? 0 : m_modules.Length; }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Overloaded to support Vector3 as input.
        /// </summary>
        public double GetValue(Vector3 coordinate)
        {
            return GetValue(coordinate.x, coordinate.y, coordinate.z);
        }

        /// <summary>
        /// Overloaded to support Vector3 as input.
        /// </summary>
        public double GetValue(ref Vector3 coordinate)
        {
            return GetValue(coordinate.x, coordinate.y, coordinate.z);
        }
        #endregion

        #region IDisposable
        /// <summary>
        /// Internal management flag, denotes whether or not the object has been disposed.
        /// </summary>
        public bool IsDisposed
        { 
            get { return m_disposed; }
        }

        /// <summary>
        /// Denotes whether the module and its source modules have been disposed.
        /// </summary> 
        [XmlIgnore]
        [NonSerialized]
        bool m_disposed = false; 

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary> 
        public void Dispose()
        {
            // Dispose can be called repeatedly, but Disposing runs only until it returns true.
            if (!m_disposed)
            { 
                m_disposed = Disposing();
            }
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources 
        /// </summary> 
        protected virtual bool Disposing()
        {
            // A module owns its sources: disposing it disposes each of them and drops the array. A
            // source shared by two modules is disposed along with the first. After this,
            // SourceModuleCount is 0.
            if ( m_modules != null )
            {
                for( int c = 0; c < m_modules.Length; c++ )
                {
                    m_modules[c]?.Dispose();
                    m_modules[c] = null;
                }
                m_modules = null;
            }
            return true;
        }
        #endregion
    }
}
