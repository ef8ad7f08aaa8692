/*
 * Keeps an ordered list of SeePlane objects together with the index of the active one, persists
 * both, and finds planes by name ignoring case. The index is -1 when nothing is selected. Removal
 * through this class shifts the index so it stays on the same plane.
 */
using System;
using System.Collections.Generic;
using devDept.Geometry;
using System.IO;

namespace SolneVik
{
    public class SeePlaneList : List<SeePlane>
    {
        int selectedIndex = -1;

        public SeePlaneList() : base()
        { }

        public void Write(BinaryWriter writer)
        {
            if (writer == null)
                return;

            // The selected index goes before the planes, and Read expects that order.
            writer.Write(selectedIndex);
            int count = this.Count;
            writer.Write(count);
            for (int i = 0; i < count; ++i)
                this[i].Write(writer);
        }

        public void Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            // Existing planes are dropped first, so reading replaces rather than appends. The
            // stored index is not checked against the count.
            this.Clear();
            selectedIndex = reader.ReadInt32();
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
                base.Add(SeePlane.Read(reader, dataVersion));
        }

        /// <summary>
        /// Falls back to the first plane when the index is -1 or out of range, and returns null
        /// only for an empty list.
        /// </summary>
        public SeePlane GetActivePlane()
        {
            if (selectedIndex >= 0 && selectedIndex < this.Count)
                return this[selectedIndex];

            if (this.Count > 0)
                return this[0];

            return null;
        }

        public void SetActivePlane(SeePlane plane)
        {
            // IndexOf uses SeePlane.Equals, so a distinct object with equal fields is found. A
            // plane not in the list sets -1, which makes the first plane active.
            selectedIndex = this.IndexOf(plane);
        }

        public SeePlane FindPlane(string _planeName)
        {
            if (String.IsNullOrEmpty(_planeName))
                return null;

            SeePlane ret = null;
            int count = this.Count;
            for (int i = 0; i < count; ++i)
            {
                if (this[i].Name.Equals(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    ret = this[i];
                    break;
                }
            }
            return ret;
        }

        public int FindPlaneIndex(string _planeName)
        {
            if (String.IsNullOrEmpty(_planeName))
                return -1;

            int ret = -1;
            int count = this.Count;
            for (int i = 0; i < count; ++i)
            {
                if (this[i].Name.Equals(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Keeps the selected index on the same plane when a plane before it is removed.
        /// </summary>
        public new void RemoveAt(int index)
        {
            base.RemoveAt(index);
            if (index < selectedIndex)
                --selectedIndex;
        }

        public new bool Remove(SeePlane plane)
        {
            int index = IndexOf(plane);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        public bool DeletePlane(string _planeName)
        {
            if (String.IsNullOrEmpty(_planeName))
                return false;

            int count = this.Count;
            for (int i = 0; i < count; ++i)
            {
                if (this[i].Name.Equals(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    this.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The selected index is left alone, so a plane swapped in at that position becomes the
        /// active plane.
        /// </summary>
        public bool ExchangePlane(string _planeName, SeePlane _newPlane)
        {
            if (String.IsNullOrEmpty(_planeName) || _newPlane == null)
                return false;

            int count = this.Count;
            for (int i = 0; i < count; ++i)
            {
                if (this[i].Name.Equals(_planeName, StringComparison.OrdinalIgnoreCase))
                {
                    this[i] = _newPlane;
                    return true;
                }
            }
            return false;
        }

        public bool ExchangePlane(int _index, SeePlane _newPlane)
        {
            if (_newPlane == null)
                return false;

            if (_index < 0 || _index >= this.Count)
                return false;

            this[_index] = _newPlane;
            return true;
        }
    }
}
