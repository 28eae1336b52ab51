/*
 * Maps a position to a colour by blending between control points kept in ascending key order. The
 * indexer's getter finds the segment that holds the position and interpolates across it. The
 * setter inserts or replaces a point and re-sorts, which keeps the getter's linear scan valid.
 * Because the point list is a reference held in a struct, copies of a gradient, the preset values
 * included, share one list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LibNoise.Unity
{
    public struct Gradient
    {
        /// <summary>
        /// Pairs of (position, colour). Keys stay unique because the setter removes an equal key
        /// before adding a new point.
        /// </summary>
        private List<KeyValuePair<double, Color>>   m_data;
        /// <summary>
        /// Mirrors the blend factor inside each segment; it does not reverse the order of the
        /// points.
        /// </summary>
        private bool                                m_inverted;

        #region Presets
        private static Gradient _empty;
        private static Gradient _terrain;
        private static Gradient _grayscale;
        static Gradient()
        {
            _terrain.m_data = new List<KeyValuePair<double, Color>>();
            _terrain.m_data.Add(new KeyValuePair<double, Color>(-1.00, new Color32( 0, 0, 128, 255))); //deeps
            _terrain.m_data.Add(new KeyValuePair<double, Color>(-0.20, new Color32( 32, 64, 128, 255))); //shallow
            _terrain.m_data.Add(new KeyValuePair<double, Color>(-0.04, new Color32( 64, 96, 192, 255))); //shore
            _terrain.m_data.Add(new KeyValuePair<double, Color>(-0.02, new Color32( 192, 192, 128, 255))); //sand
            _terrain.m_data.Add(new KeyValuePair<double, Color>( 0.00, new Color32( 0, 192, 0, 255))); //grass
            _terrain.m_data.Add(new KeyValuePair<double, Color>( 0.25, new Color32( 192, 192, 0, 255))); //dirt
            _terrain.m_data.Add(new KeyValuePair<double, Color>( 0.50, new Color32( 160, 96, 64, 255))); //rock
            _terrain.m_data.Add(new KeyValuePair<double, Color>( 0.75, new Color32( 128, 255, 255, 255))); //snow
            _terrain.m_data.Add(new KeyValuePair<double, Color>( 1.00, new Color32( 255, 255, 255, 255))); //high
            _terrain.m_inverted = false;

            _grayscale.m_data = new List<KeyValuePair<double, Color>>();
            _grayscale.m_data.Add(new KeyValuePair<double, Color>(-1.0, Color.black));
            _grayscale.m_data.Add(new KeyValuePair<double, Color>( 1.0, Color.white));
            _grayscale.m_inverted = false;

            _empty.m_data = new List<KeyValuePair<double, Color>>();
            _empty.m_data.Add(new KeyValuePair<double, Color>(-1.0, Color.clear));
            _empty.m_data.Add(new KeyValuePair<double, Color>( 1.0, Color.clear));
            _empty.m_inverted = false;
        }
        #endregion

        /// <summary>
        /// Two equal points at -1 and 1 give the getter a segment to blend over, so every position
        /// returns this colour.
        /// </summary>
        public Gradient(Color color)
        {
            m_data = new List<KeyValuePair<double, Color>>();
            m_data.Add(new KeyValuePair<double, Color>(-1.0, color));
            m_data.Add(new KeyValuePair<double, Color>( 1.0, color));
            m_inverted = false;
        }
        public Gradient(Color start, Color end)
        {
            m_data = new List<KeyValuePair<double, Color>>();
            m_data.Add(new KeyValuePair<double, Color>(-1.0, start));
            m_data.Add(new KeyValuePair<double, Color>( 1.0, end));
            m_inverted = false;
        }
        public Color this[double position]
        {
            get
            {
                int c = 0;

                // Leaves c at the first point whose key exceeds the position, or at Count when
                // none does. A position equal to a key moves past that point.
                for (c = 0; c < m_data.Count; c++)
                {
                    if (position < m_data[c].Key)
                    {
                        break;
                    }
                }

                // Clamping handles the ends. Below the first key both indices are 0; above the
                // last key both are Count - 1. In either case the matching colour is returned
                // without blending.
                int a = Mathf.Clamp(c - 1, 0, m_data.Count - 1);
                int b = Mathf.Clamp(c, 0, m_data.Count - 1);

                if (a == b)
                {
                    return m_data[b].Value;
                }

                double fMod    = m_data[a].Key;
                double fMod2   = m_data[b].Key;
                // With the terrain points, 0.1 falls between 0.00 and 0.25, so the factor is 0.1 /
                // 0.25 = 0.4 of the way from the 0.00 colour to the 0.25 colour.
                double fInterp = (position - fMod) / (fMod2 - fMod);

                //flip
                if (m_inverted)
                {
                    // Flipping within the segment turns 0.4 into 0.6 between the same two points.
                    fInterp = 1.0 - fInterp;
                }

                return Color.Lerp(m_data[a].Value, m_data[b].Value, (float)fInterp);
            }
            set
            {
                // Removes any point at exactly this key, so keys stay distinct and no segment has
                // zero width for the getter to divide by.
                for (int c = 0; c < m_data.Count; c++)
                {
                    if (m_data[c].Key == position)
                    {
                        m_data.RemoveAt(c);
                        break;
                    }
                }

                m_data.Add(new KeyValuePair<double, Color>(position, value));

                m_data.Sort(delegate(KeyValuePair<double, Color> lhs, KeyValuePair<double, Color> rhs)
                                { return lhs.Key.CompareTo(rhs.Key); });
            }
        }
        public bool IsInverted 
        {
            get { return m_inverted; }
            set { m_inverted = value; }
        }

        /// <summary>
        /// Returns the preset by value, but the copy shares the preset's point list, so the setter
        /// or Clear on it alters the preset too.
        /// </summary>
        public static Gradient Empty
        {
            get { return _empty; }
        }
        public static Gradient Grayscale
        {
            get { return _grayscale; }
        }
        public static Gradient Terrain
        {
            get { return _terrain; }
        }

        /// <summary>
        /// Leaves two clear points at 0 and 1, so positions below 0 return the first point's colour
        /// instead of a blend.
        /// </summary>
        public void Clear()
        {
            m_data.Clear();

            m_data.Add(new KeyValuePair<double, Color>(0.0, Color.clear));
            m_data.Add(new KeyValuePair<double, Color>(1.0, Color.clear));
        }
    }
}
