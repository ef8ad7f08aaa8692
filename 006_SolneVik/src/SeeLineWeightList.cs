/*
 * Keeps a list of distinct line weights with one selected entry and stores it through the
 * SeeCustomProperty binary format. Add ignores duplicates, SetActiveLineWeight selects by value,
 * and GetActiveLineWeight falls back when the selection is invalid. Streams before version 11 hold
 * only the index and the weights; later ones put the base class data first.
 */
using System.Collections.Generic;
using System.IO;

namespace SolneVik
{
    public class SeeLineWeightList : SeeCustomProperty
    {
        /// <summary>
        /// -1 means nothing is selected.
        /// </summary>
        private int selectedIndex = -1;
        private List<float> internalList = new List<float>();

        public SeeLineWeightList()
        {
        }

        public int Count
        {
            get { return internalList.Count; }
        }

        public float this[int index]
        {
            get { return internalList[index]; }
            set { internalList[index] = value; }
        }

        public void Add(float item)
        {
            // Duplicates are detected with exact float equality, so 0.25f and 0.2500001f are both
            // kept.
            if (!internalList.Contains(item))
                internalList.Add(item);
        }

        public float GetActiveLineWeight()
        {
            // An invalid index gives the first weight, and an empty list gives 0.25.
            if (selectedIndex >= 0 && selectedIndex < internalList.Count)
                return internalList[selectedIndex];
            else if (internalList.Count > 0)
                return internalList[0];
            else
                return 0.25f;
        }

        public void SetActiveLineWeight(float _lineWeight)
        {
            // A value not in the list gives -1, so GetActiveLineWeight then returns the first
            // entry.
            selectedIndex = internalList.IndexOf(_lineWeight);
        }

        public void FillDefaultValues()
        {
            internalList.Clear();

            internalList.Add(0.08f);
            internalList.Add(0.18f);
            internalList.Add(0.25f);
            internalList.Add(0.35f);
            internalList.Add(0.50f);
            internalList.Add(0.70f);
            internalList.Add(1.00f);
            // Index 2 selects 0.25.
            selectedIndex = 2;
        }

        new public static SeeCustomProperty Read(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return null;

            // Old streams lack the base-class header, so the list is built and filled directly;
            // newer streams go through SeeCustomProperty.Read.
            if (dataVersion < 11)
            {
                SeeLineWeightList list = new SeeLineWeightList();
                list.ReadCustom(reader, dataVersion);
                return list;
            }

            return SeeCustomProperty.Read(reader, dataVersion);
        }

        protected override void WriteCustom(BinaryWriter writer)
        {
            if (writer == null)
                return;

            base.WriteCustom(writer);

            // Layout after the base data is index, count, then each weight; ReadCustom reads the
            // same order.
            writer.Write(selectedIndex);

            writer.Write(internalList.Count);
            for (int i = 0; i < internalList.Count; i++)
                writer.Write(internalList[i]);
        }

        protected override void ReadCustom(BinaryReader reader, int dataVersion)
        {
            if (reader == null)
                return;

            internalList.Clear();

            int count = 0;
            float val = 0;

            if (dataVersion < 11)
            {
                // The stored index is not checked against the count; GetActiveLineWeight copes
                // with an out-of-range value.
                selectedIndex = reader.ReadInt32();

                count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    val = reader.ReadSingle();
                    internalList.Add(val);
                }

                return;
            }

            base.ReadCustom(reader, dataVersion);

            selectedIndex = reader.ReadInt32();

            count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                val = reader.ReadSingle();
                internalList.Add(val);
            }
        }

    }
}
