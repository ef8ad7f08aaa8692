/*
 * Keeps the wires of a drawing in a keyed list, looked up by wire id, and adds binary save and
 * load plus searches by endpoint id, component id with connection text, component external id and
 * net id. The searches other than the id lookup walk the list in index order and either return the
 * first hit or collect all hits. Most of them accept a wire in either direction, trying the given
 * source to target and then target to source, and compare external ids and connection texts
 * ignoring case. Read replaces the content and clears the modified flag, and the exchange method
 * swaps wires in place by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvaVel.Properties;
using System.IO;


namespace PelvaVel
{
    /// <summary>
    /// The String key is what FindWire(String) passes to Find, so each wire can be reached by its
    /// id as well as by position.
    /// </summary>
    public class SeeDbWires : SeeDictionaryList<String, SeeDbWire>
    {
        #region Constructors

        public SeeDbWires()
        {
        }

        public SeeDbWires(SeeDbWires list)
        {
            AddRange(list);
        }

        #endregion

        //==============================================================================

        #region Public Methods

        /// <summary>
        /// Write wires to file
        /// </summary>
        /// <param name="writer"></param>
        public void Write(BinaryWriter writer)
        {
            // A null writer writes nothing. The layout is an Int32 count followed by each wire's
            // own record in index order, which is what Read expects.
            if (writer == null)
                return;

            writer.Write(Count);

            int count = Count;
            for (int i = 0; i < count; ++i)
                this[i].Write(writer);
        }

        /// <summary>
        /// Read wires from file
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="dataVersion"></param>
        public void Read(BinaryReader reader, int dataVersion)
        {
            // A null reader leaves the list untouched; otherwise Clear comes first, so loading
            // replaces the current wires instead of appending to them.
            if (reader == null)
                return;

            Clear();
            // The count from the stream drives the loop, so it has to match the number of wire
            // records that Write produced.
            int count = reader.ReadInt32();
            for (int i = 0; i < count; ++i)
            {
                SeeDbWire newWire = SeeDbWire.Read(reader, dataVersion);
                // Wires that SeeDbWire.Read returns as null are skipped, so the loaded list can
                // hold fewer wires than the stored count.
                if (newWire != null)
                    Add(newWire);
            }

            // Set last, after all the Clear and Add calls, so a freshly loaded list counts as
            // unmodified.
            this.modified = false;
        }

        /// <summary>
        /// Find wire by source id and target id
        /// </summary>
        /// <param name="_sourceId"></param>
        /// <param name="_targetId"></param>
        /// <returns></returns>
        public SeeDbWire FindWire(Int64 _sourceId, Int64 _targetId, bool _onlyUsed = false)
        {
            // Matches on endpoint ids in either direction and returns the first match, or null.
            // With _onlyUsed, unused matches are passed over: for wires A (5 to 7, unused) and B
            // (7 to 5, used), FindWire(5, 7) gives A and FindWire(5, 7, true) gives B.
            SeeDbWire findedWire = null;
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if ((currentWire.SourceId == _sourceId && currentWire.TargetId == _targetId) ||
                    (currentWire.SourceId == _targetId && currentWire.TargetId == _sourceId))
                {
                    if (!_onlyUsed || currentWire.Used)
                    {
                        findedWire = currentWire;
                        break;
                    }
                }
            }

            return findedWire;
        }

        /// <summary>
        /// Retrieve the wire with the same net id
        /// </summary>
        /// <param name="_sourceId"></param>
        /// <param name="_targetId"></param>
        /// <param name="_netId"></param>
        /// <param name="_onlyUsed"></param>
        /// <returns></returns>
        public SeeDbWire FindWire(Int64 _sourceId, Int64 _targetId, String _netId, bool _onlyUsed = false)
        {
            // Unlike the overload above, the loop does not stop at the first endpoint match: it
            // keeps the latest match and stops only when its NetId also equals _netId (ordinal,
            // case sensitive). For A (5 to 7, "N1"), B (7 to 5, "N2") and C (5 to 7, "N3"), net
            // "N2" gives B, while net "N9" gives C, the last endpoint match.
            SeeDbWire findedWire = null;
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if ((currentWire.SourceId == _sourceId && currentWire.TargetId == _targetId) ||
                    (currentWire.SourceId == _targetId && currentWire.TargetId == _sourceId))
                {
                    if (!_onlyUsed || currentWire.Used)
                    {
                        findedWire = currentWire;
                        if (findedWire.NetId == _netId)
                            break;
                    }
                }
            }

            return findedWire;
        }

        /// <summary>
        /// Find a wire by ID
        /// </summary>
        /// <param name="_wireId"></param>
        /// <returns></returns>
        public SeeDbWire FindWire(String _wireId)
        {
            // A null or empty id returns null before the keyed lookup is tried.
            if (String.IsNullOrEmpty(_wireId))
                return null;

            return Find(_wireId);
        }

        /// <summary>
        /// Find the first not used wire by two component id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentId"></param>
        /// <param name="_targetComponentId"></param>
        /// <param name="switched"></param>
        /// <returns></returns>
        public SeeDbWire FindFirstNotUsedWire(Int64 _sourceComponentId, String _sourceConnectionText, Int64 _targetComponentId, String _targetConnectionText, out bool switched)
        {
            // switched is set to false first so it has a defined value on every return path,
            // including the early null return.
            switched = false;
            // A zero id on either side returns null without scanning.
            if ((_sourceComponentId == 0) || (_targetComponentId == 0))
                return null;

            SeeDbWire findedWire = null;
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                // Used wires are skipped; if the caller marks each returned wire as used, the next
                // call returns the next unused wire between the same pins.
                if (!currentWire.Used)
                {
                    // Component ids must match exactly and connection texts ignoring case, first
                    // in the given direction and then reversed.
                    if ((currentWire.SourceComponentId == _sourceComponentId) && currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                        (currentWire.TargetComponentId == _targetComponentId) && currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        findedWire = currentWire;
                        break;
                    }
                    else if ((currentWire.SourceComponentId == _targetComponentId) && currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                             (currentWire.TargetComponentId == _sourceComponentId) && currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        // switched is true when the wire's source end is the given target, for
                        // example a call (3, "A1", 9, "B2") matching a wire that runs from 9 "B2"
                        // to 3 "A1".
                        switched = true;
                        findedWire = currentWire;
                        break;
                    }
                }
            }

            return findedWire;
        }

        /// <summary>
        /// Find a wire with the same component connected on another pin 
        /// </summary>
        /// <param name="_sourceComponentId"></param>
        /// <param name="_targetComponentId"></param>
        /// <param name="switched"></param>
        /// <returns></returns>
        public SeeDbWire FindWireWithSameSourceOrTargetComponent(Int64 _sourceComponentId, Int64 _targetComponentId, out bool switched)
        {
            switched = false;
            // Zero ids return null as in FindFirstNotUsedWire, with switched left false.
            if ((_sourceComponentId == 0) || (_targetComponentId == 0))
                return null;

            SeeDbWire findedWire = null;
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                // Looser than FindFirstNotUsedWire: connection texts and Used are ignored and only
                // one end has to agree. A wire whose source is the given source or whose target is
                // the given target matches unswitched; failing that, a source equal to the given
                // target or a target equal to the given source matches with switched true. For ids
                // (3, 9), a wire 3 to 4 matches unswitched and a wire 9 to 4 switched; the first
                // wire in list order that passes either test wins.
                if ((currentWire.SourceComponentId == _sourceComponentId) ||
                    (currentWire.TargetComponentId == _targetComponentId))
                {
                    findedWire = currentWire;
                    break;
                }
                else if ((currentWire.SourceComponentId == _targetComponentId) ||
                            (currentWire.TargetComponentId == _sourceComponentId))
                {
                    switched = true;
                    findedWire = currentWire;
                    break;
                }
            }

            return findedWire;
        }

        /// <summary>
        /// Find wires by two component id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentId"></param>
        /// <param name="_targetComponentId"></param>
        /// <returns></returns>
        public SeeDbWires FindWires(Int64 _sourceComponentId, String _sourceConnectionText, Int64 _targetComponentId, String _targetConnectionText)
        {
            // Zero ids give null, but a search with no hits gives an empty list, so callers have
            // to tell the two apart.
            if ((_sourceComponentId == 0) || (_targetComponentId == 0))
                return null;

            SeeDbWires findedWires = new SeeDbWires();
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                // Every wire between the two pins is collected in either direction, used or not,
                // in list order.
                if ((currentWire.SourceComponentId == _sourceComponentId) && currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                    (currentWire.TargetComponentId == _targetComponentId) && currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    findedWires.Add(currentWire);
                }
                else if ((currentWire.SourceComponentId == _targetComponentId) && currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                         (currentWire.TargetComponentId == _sourceComponentId) && currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    findedWires.Add(currentWire);
                }
            }

            return findedWires;
        }

        /// <summary>
        /// Find wire by two component id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentId"></param>
        /// <param name="_targetComponentId"></param>
        /// <returns></returns>
        public SeeDbWire FindWire(Int64 _sourceComponentId, String _sourceConnectionText, Int64 _targetComponentId, String _targetConnectionText)
        {
            // Same matching as the FindWires above, but it returns the first hit, ignores Used
            // unlike FindFirstNotUsedWire, and reports no direction.
            if ((_sourceComponentId == 0) || (_targetComponentId == 0))
                return null;

            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if ((currentWire.SourceComponentId == _sourceComponentId) && currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                    (currentWire.TargetComponentId == _targetComponentId) && currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    return currentWire;
                }
                else if ((currentWire.SourceComponentId == _targetComponentId) && currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                         (currentWire.TargetComponentId == _sourceComponentId) && currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    return currentWire;
                }
            }

            return null;
        }

        /// <summary>
        /// Find wires by two component external id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentExternalId"></param>
        /// <param name="_targetComponentExternalId"></param>
        /// <returns></returns>
        public SeeDbWires FindWires(String _sourceComponentExternalId, String _sourceConnectionText, String _targetComponentExternalId, String _targetConnectionText)
        {
            // Null or empty external ids give null; connection texts are not checked for emptiness
            // here, and ids and texts are compared ignoring case.
            if (String.IsNullOrEmpty(_sourceComponentExternalId) || String.IsNullOrEmpty(_targetComponentExternalId))
                return null;

            SeeDbWires findedWires = new SeeDbWires();
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if (currentWire.SourceComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.TargetComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    findedWires.Add(currentWire);
                }
                else if (currentWire.SourceComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.TargetComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    findedWires.Add(currentWire);
                }
            }

            return findedWires;
        }

        /// <summary>
        /// Find wire by two component external id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentExternalId"></param>
        /// <param name="_targetComponentExternalId"></param>
        /// <returns></returns>
        public SeeDbWire FindWire(String _sourceComponentExternalId, String _sourceConnectionText, String _targetComponentExternalId, String _targetConnectionText)
        {
            // First-hit version of the external-id FindWires above, with the same null rule and
            // either-direction matching.
            if (String.IsNullOrEmpty(_sourceComponentExternalId) || String.IsNullOrEmpty(_targetComponentExternalId))
                return null;

            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if (currentWire.SourceComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.TargetComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                    currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    return currentWire;
                }
                else if (currentWire.SourceComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.TargetComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                         currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                {
                    return currentWire;
                }
            }

            return null;
        }

        /// <summary>
        /// Find wire by two component external id and corresponding connection id
        /// </summary>
        /// <param name="_sourceComponentExternalId"></param>
        /// <param name="_targetComponentExternalId"></param>
        /// <returns></returns>
        public SeeDbWire FindNetWire(String _sourceComponentExternalId, String _sourceConnectionText, String _targetComponentExternalId, String _targetConnectionText)
        {
            if (String.IsNullOrEmpty(_sourceComponentExternalId) || String.IsNullOrEmpty(_targetComponentExternalId))
                return null;

            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];

                // Only wires with IsInNet set are considered; apart from that the matching equals
                // the external-id FindWire.
                if (currentWire.IsInNet)
                {
                    if (currentWire.SourceComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.TargetComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return currentWire;
                    }
                    else if (currentWire.SourceComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.TargetComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return currentWire;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find wire by two component external id and net id
        /// </summary>
        /// <param name="_sourceComponentExternalId"></param>
        /// <param name="_targetComponentExternalId"></param>
        /// <returns></returns>
        public SeeDbWire FindNetWire(String _sourceComponentExternalId, String _sourceConnectionText, String _targetComponentExternalId, String _targetConnectionText, String _netId)
        {
            if (String.IsNullOrEmpty(_sourceComponentExternalId) || String.IsNullOrEmpty(_targetComponentExternalId))
                return null;

            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];

                // Adds a case-insensitive NetId match to the IsInNet check, unlike FindWire with a
                // net id, which compares NetId case-sensitively and falls back to another wire.
                if (currentWire.IsInNet && currentWire.NetId.Equals(_netId, StringComparison.OrdinalIgnoreCase))
                {
                    if (currentWire.SourceComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.SourceConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.TargetComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                        currentWire.TargetConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return currentWire;
                    }
                    else if (currentWire.SourceComponentExternalId.Equals(_targetComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.SourceConnectionText.Equals(_targetConnectionText, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.TargetComponentExternalId.Equals(_sourceComponentExternalId, StringComparison.OrdinalIgnoreCase) &&
                             currentWire.TargetConnectionText.Equals(_sourceConnectionText, StringComparison.OrdinalIgnoreCase))
                    {
                        return currentWire;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Find wires by component external id
        /// </summary>
        /// <param name="_componentExternalId"></param>
        /// <returns></returns>
        public SeeDbWires FindWires(String _componentExternalId)
        {
            // Collects every wire with the given external id at either end, ignoring case; a null
            // or empty id gives null rather than an empty list.
            if (String.IsNullOrEmpty(_componentExternalId))
                return null;

            SeeDbWires findedWires = new SeeDbWires();
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if (currentWire.SourceComponentExternalId.Equals(_componentExternalId, StringComparison.OrdinalIgnoreCase) ||
                    currentWire.TargetComponentExternalId.Equals(_componentExternalId, StringComparison.OrdinalIgnoreCase))
                {
                    findedWires.Add(currentWire);
                }
            }

            return findedWires;
        }

        /// <summary>
        /// Find wires by component id
        /// </summary>
        /// <param name="_componentId"></param>
        /// <returns></returns>
        public SeeDbWires FindWires(Int64 _componentId)
        {
            // Collects every wire with the component id at either end; zero gives null, and no
            // hits give an empty list.
            if (_componentId == 0)
                return null;

            SeeDbWires findedWires = new SeeDbWires();
            SeeDbWire currentWire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                currentWire = this[i];
                if (currentWire.SourceComponentId == _componentId || currentWire.TargetComponentId == _componentId)
                    findedWires.Add(currentWire);
            }

            return findedWires;
        }

        /// <summary>
        /// Find all wires for a specific net
        /// </summary>
        /// <param name="_netId"></param>
        /// <returns></returns>
        public SeeDbWires GetAllWiresForNet(String _netId)
        {
            // Returns null both for a null or empty net id and when no wire is in the net, because
            // the result list is only created at the first match; unlike FindWires it never
            // returns an empty list.
            if (String.IsNullOrEmpty(_netId))
                return null;

            SeeDbWires wireList = null;
            SeeDbWire wire = null;

            int count = Count;
            for (int i = 0; i < count; ++i)
            {
                wire = this[i];
                // NetId is compared with ==, so the match is ordinal and case sensitive.
                if (wire.NetId == _netId)
                {
                    if (wireList == null)
                        wireList = new SeeDbWires();

                    wireList.Add(wire);
                }
            }

            return wireList;
        }

        /// <summary>
        /// Save list elements at the same position of target list in the position of source list
        /// </summary>
        /// <param name="_sourceList"></param>
        /// <param name="_targetList"></param>
        public void ExchangeExsitingWires(SeeDbWires _sourceList, SeeDbWires _targetList)
        {
            // Does nothing for an empty source list or when the two lists differ in length; the
            // lists are paired by position, with _sourceList[i] replaced by _targetList[i].
            if (_sourceList.Count == 0)
                return;

            if (_sourceList.Count != _targetList.Count)
                return;

            int index = 0;
            List<int> wiresToCreate = new List<int>();

            // Delete existing items and identify items to create
            for (int i = 0; i < _sourceList.Count; ++i)
            {
                // All slots are located before any is written, which keeps swaps correct: for
                // source [A, B] and target [B, A], slot 0 of A and slot 1 of B are both recorded
                // first, then slot 0 gets B and slot 1 gets A. Writing during the lookup would put
                // B at slot 0 before B is searched, and IndexOf(B) could then find slot 0 again.
                index = IndexOf(_sourceList[i]);
                if (index != -1)
                    this[index] = null;

                // -1 is recorded too, so wiresToCreate stays aligned with _targetList by position.
                wiresToCreate.Add(index);
            }

            // Create new items
            for (int i = 0; i < wiresToCreate.Count; ++i)
            {
                index = wiresToCreate[i];
                // When a source wire was not found in this list, its target wire is not added.
                if (index != -1)
                    this[index] = _targetList[i];
            }
        }

        #endregion
    }
}
