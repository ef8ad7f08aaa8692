/*
 * Keeps a registry of component entities keyed by a long id for one drawing surface (seePaper),
 * hands out sequential component and connection ids, and answers questions about the parent/child
 * hierarchy stored in each entity's ComponentData. Every hierarchy walk follows ParentId upward or
 * Children downward and turns each id back into an entity or data object through
 * existingComponents, so an id missing from the registry ends that walk. Connection entities are
 * not kept here; they are gathered on demand from block definitions in seePaper.Blocks, descending
 * into nested block references. Next free numbers per naming key live in dictPrefixNumber, which
 * InitComponentNumbering and UpdateLastNumberPrefix only ever raise.
 */
using devDept.Eyeshot;
using devDept.Eyeshot.Entities;
using devDept.Geometry;
using PelvaVel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace SolneVik
{
    public class ComponentBaseManager
    {
        public const string DefaultComponentPrefix = "U";

        /// <summary>
        /// The drawing surface whose Layers, Blocks, EquipmentList and ComponentManager are read by
        /// the methods below; it is set once by the constructor.
        /// </summary>
        private SeeBasePaper seePaper;

        /// <summary>
        /// Maps component id to its entity and is the only place ids are resolved in this class, so
        /// parent and child ids stored in ComponentData only count if they are registered here.
        /// </summary>
        private Dictionary<long, Entity> existingComponents = new Dictionary<long, Entity>();

        /// <summary>
        /// Holds the next free number per naming key; both writers keep the larger of the stored
        /// and incoming value, so entries never go down.
        /// </summary>
        protected Dictionary<string, int> dictPrefixNumber = new Dictionary<string, int>();

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string LockedLocation { get; set; } = "";

        // Identifiers in the design
        private long nextComponentId = 1;
        /// <summary>
        /// Both counters start at 1, so the getters never hand out 0, which the parent walks below
        /// treat as meaning no parent.
        /// </summary>
        private long nextConnectionId = 1;

        public ComponentBaseManager(SeeBasePaper _seePaper)
        {
            seePaper = _seePaper;
        }

        #region Public properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal Dictionary<long, Entity> ExistingComponents { get { return existingComponents; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal long NextComponentId { get { return nextComponentId; } set { nextComponentId = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        protected internal long NextConnectionId { get { return nextConnectionId; } set { nextConnectionId = value; } }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool LockedLocationMode { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Returns the current value and then advances it; with the counter at 5 the call returns 5
        /// and leaves 6 for the next call.
        /// </summary>
        public long GetNextComponentId()
        {
            long id = nextComponentId;
            nextComponentId++;

            return id;
        }

        public long GetNextConnectionId()
        {
            long id = nextConnectionId;
            nextConnectionId++;

            return id;
        }

        /// <summary>
        /// Works on a new list copied from the registry, so callers may change it freely;
        /// onlySelected wins over onlyVisible, and when both are false every registered component
        /// is returned, hidden ones included.
        /// </summary>
        public List<Entity> GetAllComponents(bool onlySelected = false, bool onlyVisible = true)
        {
            List<Entity> childs = new List<Entity>(existingComponents.Values);
            if (onlySelected)
            {
                // Walks backwards so that RemoveAt does not shift the entries still to be checked
                // and none are skipped.
                for (int i = childs.Count - 1; i >= 0; i--)
                {
                    if (!SeeBaseUtility.IsEntitySelected(childs[i]))
                    {
                        childs.RemoveAt(i);
                    }
                }
            }
            else if (onlyVisible)
            {
                for (int i = childs.Count - 1; i >= 0; i--)
                {
                    if (!SeeBaseUtility.IsEntityVisible(childs[i], seePaper.Layers))
                    {
                        childs.RemoveAt(i);
                    }
                }
            }

            return childs;
        }

        /// <summary>
        /// Returns null for a null component, for anything that is not a BlockReference, or when
        /// its block is missing or empty; otherwise it returns a list, possibly empty, of the
        /// connection entities in the block definition and its nested blocks, so every reference to
        /// the same block yields the same entities.
        /// </summary>
        public List<Entity> GetAllConnections(Entity _component)
        {
            if (_component == null)
            {
                return null;
            }

            List<Entity> lstConnections = null;

            if (_component is BlockReference)
            {
                Block seeBlock = null;
                // TryGetValue leaves seeBlock null when no block has that name, which the next
                // check turns into a null result.
                seePaper.Blocks.TryGetValue(((BlockReference)_component).BlockName, out seeBlock);
                if (seeBlock != null && seeBlock.Entities.Count > 0)
                {
                    lstConnections = new List<Entity>();
                    GetAllConnections(seeBlock, lstConnections);
                }
            }

            return lstConnections;
        }

        /// <summary>
        /// With selectedOnly set, a registered but unselected entity is reported as null, the same
        /// as an unknown id.
        /// </summary>
        public Entity FindComponent(long id, bool selectedOnly = false)
        {
            Entity entity = null;
            existingComponents.TryGetValue(id, out entity);
            if (selectedOnly && entity != null)
            {
                if (!SeeBaseUtility.IsEntitySelected(entity))
                {
                    entity = null;
                }
            }

            return entity;
        }

        public ComponentData FindComponentData(long id)
        {
            ComponentData compData = null;
            Entity entity = null;
            existingComponents.TryGetValue(id, out entity);
            if (entity != null)
            {
                compData = SeeBaseUtility.GetComponentData(entity);
            }

            return compData;
        }

        /// <summary>
        /// Returns only the direct parent: null when the entity has no ComponentData, when ParentId
        /// is 0, or when the parent id is not registered.
        /// </summary>
        public Entity FindComponentParent(Entity _component)
        {
            if (_component == null)
            {
                return null;
            }

            ComponentData compData = SeeBaseUtility.GetComponentData(_component);
            if (compData == null)
            {
                return null;
            }

            Entity ent = null;

            long parentId = compData.ParentId;
            if (parentId != 0)
            {
                ent = FindComponent(parentId);
            }

            return ent;
        }

        public Entity FindComponentParent(long _componentId)
        {
            Entity ent = FindComponent(_componentId);
            if (ent == null)
            {
                return null;
            }

            return FindComponentParent(ent);
        }

        // Find the upper parent for a given component
        public Entity FindComponentTopParent(Entity _component)
        {
            if (_component == null)
            {
                return null;
            }

            ComponentData compData = SeeBaseUtility.GetComponentData(_component);
            if (compData == null)
            {
                return null;
            }

            // Starts from the component itself, so a root returns itself; for C under B under A
            // with A.ParentId 0 the loop visits B, then A, and returns A. A parent id that is not
            // registered, or a parent without data, gives null. The loop relies on the hierarchy
            // having no cycle.
            Entity ent = _component;
            ComponentData entData = null;
            long parentId = compData.ParentId;
            while (parentId != 0)
            {
                ent = FindComponent(parentId);
                if (ent == null)
                {
                    break;
                }

                entData = SeeBaseUtility.GetComponentData(ent);
                if (entData == null)
                {
                    ent = null;
                    break;
                }

                parentId = entData.ParentId;
            }

            return ent;
        }

        // Find the upper parent for a given component
        public ComponentData FindComponentTopParent(ComponentData _compData)
        {
            // Unlike the entity overload, this returns the input itself for a root and null as
            // soon as a parent id cannot be resolved through FindComponentData.
            ComponentData compDataParent = null;
            if (_compData == null)
            {
                return null;
            }

            long parentId = _compData.ParentId;
            compDataParent = _compData;
            while (parentId != 0)
            {
                compDataParent = FindComponentData(parentId);
                if (compDataParent == null)
                {
                    break;
                }

                parentId = compDataParent.ParentId;
            }

            return compDataParent;
        }

        /// <summary>
        /// Returns null instead of an empty list when the parent has no data or HasChildren is
        /// false. A recursive call lists each child before its own descendants, and with
        /// onlySelected an unselected child is left out yet still searched, so its selected
        /// children are included.
        /// </summary>
        public List<Entity> GetAllChildren(Entity parent, bool recursive = false, bool onlySelected = false)
        {
            if (parent == null)
            {
                return null;
            }

            ComponentData parentData = SeeBaseUtility.GetComponentData(parent);
            if (parentData == null)
            {
                return null;
            }

            List<Entity> entityList = null;
            if (parentData.HasChildren)
            {
                entityList = new List<Entity>();
                GetAllChildren(parent, entityList, recursive, onlySelected);
            }

            return entityList;
        }

        public bool ComponentHasParent(Entity _component, long _parentId)
        {
            ComponentData compData = SeeBaseUtility.GetComponentData(_component);
            if (compData == null)
            {
                return false;
            }

            return ComponentHasParent(compData, _parentId);
        }

        /// <summary>
        /// Checks every ancestor, not just the direct parent, and stops at the first match; because
        /// the loop ends at ParentId 0, passing 0 as _parentId always gives false.
        /// </summary>
        public bool ComponentHasParent(ComponentData _compData, long _parentId)
        {
            if (_compData == null)
            {
                return false;
            }

            bool hasParent = false;

            long parentId = _compData.ParentId;
            ComponentData compDataParent = _compData;
            while (parentId != 0)
            {
                if (parentId == _parentId)
                {
                    hasParent = true;
                    break;
                }
                compDataParent = FindComponentData(parentId);
                if (compDataParent == null)
                {
                    break;
                }

                parentId = compDataParent.ParentId;
            }

            return hasParent;
        }

        public bool ComponentHasChild(Entity _component, long _childId)
        {
            ComponentData compData = SeeBaseUtility.GetComponentData(_component);
            if (compData == null)
            {
                return false;
            }

            return ComponentHasChild(compData, _childId);
        }

        /// <summary>
        /// Depth-first search of all descendants; a child id that FindComponentData cannot resolve
        /// gives null, which the recursive call answers with false, so that branch is skipped.
        /// </summary>
        public bool ComponentHasChild(ComponentData _compData, long _childId)
        {
            if (_compData == null)
            {
                return false;
            }

            bool hasChild = false;

            if (_compData.HasChildren)
            {
                for (int i = 0; i < _compData.Children.Count; i++)
                {
                    if (_compData.Children[i] == _childId)
                    {
                        hasChild = true;
                        break;
                    }
                    else
                    {
                        if (ComponentHasChild(FindComponentData(_compData.Children[i]), _childId))
                        {
                            hasChild = true;
                            break;
                        }
                    }
                }
            }

            return hasChild;
        }

        public bool ComponentAddChild(Entity _component, Entity _child)
        {
            if (_component == null || _child == null)
            {
                return false;
            }

            ComponentData compData = SeeBaseUtility.GetComponentData(_component);
            ComponentData compDataChild = SeeBaseUtility.GetComponentData(_child);

            return ComponentAddChild(compData, compDataChild);
        }

        /// <summary>
        /// Refuses null data, linking a component to itself, and linking to a child that already
        /// holds _compData below it, which would make a cycle and leave the top-parent loops unable
        /// to reach 0. It also refuses when _compData is already an ancestor of the child. Only
        /// after all of these checks is AddChild called, and it returns true.
        /// </summary>
        public bool ComponentAddChild(ComponentData _compData, ComponentData _childData)
        {
            if (_compData == null || _childData == null)
            {
                return false;
            }

            // Not the same component
            if (_compData == _childData || _compData.Id == _childData.Id)
            {
                return false;
            }

            // Child doesn't have the component
            if (ComponentHasChild(_childData, _compData.Id))
            {
                return false;
            }

            // Child doesn't have the component as parent
            if (ComponentHasParent(_childData, _compData.Id))
            {
                return false;
            }

            _compData.AddChild(_childData);

            return true;
        }

        /// <summary>
        /// Calls GetAllComponents with onlyVisible false, so without selectedOnly every registered
        /// component is searched, hidden ones too; the first connection with a matching Id wins, in
        /// the order of the dictionary's values.
        /// </summary>
        public Entity FindComponentFromConnection(long connectionId, out ConnectionData connection, bool selectedOnly = false)
        {
            List<Entity> components = GetAllComponents(selectedOnly, false);
            connection = null;
            foreach (Entity component in components)
            {
                ComponentData compData = SeeBaseUtility.GetComponentData(component);
                if (compData != null)
                {
                    foreach (ConnectionData connection1 in compData.Connections)
                    {
                        if (connection1.Id == connectionId)
                        {
                            connection = connection1;
                            return component;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the list the caller passes in, which avoids copying the registry on each
        /// lookup, and uses FindConnection on each component's data instead of scanning Connections
        /// here.
        /// </summary>
        public Entity FindComponentFromConnection(long connectionId, List<Entity> components, out ConnectionData connection, bool selectedOnly = false)
        {
            connection = null;
            if (components == null)
            {
                return null;
            }

            foreach (Entity component in components)
            {
                ComponentData compData = SeeBaseUtility.GetComponentData(component);
                if (compData != null)
                {
                    connection = compData.FindConnection(connectionId);
                    if (connection != null)
                    {
                        return component;
                    }
                }
            }

            return null;
        }

        public bool HasComponents()
        {
            if (existingComponents.Count == 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Components of type "$Macro Reference" are never counted; the first other component that
        /// is not visible on seePaper.Layers gives true.
        /// </summary>
        public bool HasHiddenComponents()
        {
            if (existingComponents.Count == 0)
            {
                return false;
            }

            foreach (Entity entity in existingComponents.Values)
            {
                if ((!SeeBaseUtility.ComponentHasType(entity, "$Macro Reference"))
                    && (!SeeBaseUtility.IsEntityVisible(entity, seePaper.Layers)))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Merges incoming next numbers key by key, keeping the larger value: a stored 7 stays 7
        /// against an incoming 5 and becomes 9 against an incoming 9. Keys are stored exactly as
        /// given, unlike UpdateLastNumberPrefix, which builds them with GetKeyForNumberPrefix.
        /// </summary>
        public void InitComponentNumbering(Dictionary<string, int> _componentNextNumber)
        {
            if (_componentNextNumber == null)
            {
                return;
            }

            foreach (string prefix in _componentNextNumber.Keys)
            {
                int nextNumber = _componentNextNumber[prefix];
                int actualValue = 0;
                if (dictPrefixNumber.TryGetValue(prefix, out actualValue))
                {
                    // New count
                    if (nextNumber > actualValue)
                    {
                        dictPrefixNumber[prefix] = nextNumber;
                    }
                }
                else
                {
                    dictPrefixNumber[prefix] = nextNumber;
                }
            }
        }

        /// <summary>
        /// Parses the text after the first place numberPrefix occurs, wherever that is in product:
        /// "K12" with prefix "K" gives 12, "XK3" gives 3, and "K12A" gives -1. A null or empty
        /// input, a missing prefix, or a tail that is not an integer all give -1.
        /// </summary>
        public int GetNumberFromProduct(string product, string numberPrefix)
        {
            int productNumber = -1;
            if (!string.IsNullOrEmpty(numberPrefix) && !string.IsNullOrEmpty(product))
            {
                int pos = product.IndexOf(numberPrefix);
                if (pos != -1)
                {
                    pos += numberPrefix.Length;
                    string result = product.Substring(pos, product.Length - pos);
                    if (!int.TryParse(result, out productNumber))
                    {
                        productNumber = -1;
                    }
                }
            }

            return productNumber;
        }

        /// <summary>
        /// Finds the equipment records for the external id and selects the first one whose Id maps
        /// to a registered component, then redraws the surface; it returns false when nothing
        /// matches or none of the records has a registered component.
        /// </summary>
        public bool MarkComponent(string _componentExternalId)
        {
            if (string.IsNullOrEmpty(_componentExternalId))
            {
                return false;
            }

            PelvaVel.SeeDbEquipments seeEqpts = seePaper.EquipmentList.FindEquipments(_componentExternalId);
            if (seeEqpts == null || seeEqpts.Count == 0)
            {
                return false;
            }

            Entity entity = null;
            for (int i = 0; i < seeEqpts.Count; i++)
            {
                entity = seePaper.ComponentManager.FindComponent(seeEqpts[i].Id);
                if (entity != null)
                {
                    SeeBaseUtility.SelectEntity(seePaper, entity, true, true);
                    seePaper.Invalidate();
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Normalizes ComponentType in place: a blank value becomes "$Component". Any other value
        /// must match, ignoring case, the value of one of the const fields declared on
        /// SeeComponentType, and IsLiteral is what picks out those const fields. A matching value
        /// keeps its own casing, and anything else is replaced with "$Component".
        /// </summary>
        public static void ValidateEquipmentComponentType(SeeDbEquipment _equipment)
        {
            if (string.IsNullOrWhiteSpace(_equipment.ComponentType))
            {
                _equipment.ComponentType = "$Component";
            }
            else
            {
                bool typeOk = false;
                IEnumerable<FieldInfo> fieldInfoCollection = typeof(SeeComponentType).GetTypeInfo().DeclaredFields;
                if ((fieldInfoCollection != null) && (fieldInfoCollection.Count() > 0))
                {
                    foreach (FieldInfo fieldInfo in fieldInfoCollection)
                    {
                        if (fieldInfo.IsLiteral)
                        {
                            if (_equipment.ComponentType.Equals(fieldInfo.GetRawConstantValue().ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                typeOk = true;
                                break;
                            }
                        }
                    }
                }

                if (!typeOk)
                {
                    _equipment.ComponentType = "$Component";
                }
            }
        }

        // It doesn't clean up unnecessary connections
        public virtual void ResetConnectionsIdentifiers()
        {
            // Only the connection counter is reset; the component counter and the ids already held
            // by existing connections stay as they are.
            nextConnectionId = 1;
        }

        #endregion

        #region Protected/Internal methods

        /// <summary>
        /// Sets the selection state of an entity and, recursively, of all its registered
        /// descendants. An entity that cannot be selected is left alone unless it is a "$Macro
        /// Reference" component; in that case it is not selected itself, but its children are still
        /// walked.
        /// </summary>
        protected internal void SelectComponent(Entity _entity, bool _selected, List<Entity> _selectedList, HashSet<Entity> _usedEntities)
        {
            if (_entity == null)
            {
                return;
            }

            if ((!_entity.Selectable) && (!SeeBaseUtility.IsEntityComponent(_entity, "$Macro Reference")))
            {
                return;
            }

            ComponentData compData = SeeBaseUtility.GetComponentData(_entity);
            if (compData != null)
            {
                Entity entity = null;
                if (_entity.Selectable)
                {
                    SeeBaseUtility.SelectEntity(_entity, _selected);
                    if (_selectedList != null)
                    {
                        // _usedEntities only keeps an entity from entering _selectedList twice
                        // when several paths reach it; it does not stop the walk into that
                        // entity's children.
                        if ((_usedEntities == null) || (!_usedEntities.Contains(_entity)))
                        {
                            _selectedList.Add(_entity);
                        }
                    }
                    if (_usedEntities != null)
                    {
                        _usedEntities.Add(_entity);
                    }
                }

                for (int i = 0; i < compData.Children.Count; i++)
                {
                    entity = null;
                    if (existingComponents.TryGetValue(compData.Children[i], out entity))
                    {
                        SelectComponent(entity, _selected, _selectedList, _usedEntities);
                    }
                }
            }
        }

        /// <summary>
        /// Joins function, location, a dash and the prefix, then trims dashes from both ends:
        /// ("P","10","K") gives "P10-K", ("","","K") gives "K", and ("P","10","") gives "P10".
        /// Dashes at the ends of the inputs themselves are trimmed too.
        /// </summary>
        protected string GetKeyForNumberPrefix(string _function, string _location, string _numberPrefix)
        {
            string key = (_function + _location + "-" + _numberPrefix).Trim(new char[] { '-' });

            return key;
        }

        /// <summary>
        /// Stores the number after the one parsed from the product as the next free number, and
        /// only if that is higher: product "K12" under key "P10-K" with 10 stored sets 13, while 20
        /// stored stays 20. Products that do not parse leave the dictionary unchanged.
        /// </summary>
        protected internal void UpdateLastNumberPrefix(string _function, string _location, string _product, string _numberPrefix)
        {
            int productNumber = GetNumberFromProduct(_product, _numberPrefix);
            if (productNumber != -1)
            {
                string key = GetKeyForNumberPrefix(_function, _location, _numberPrefix);
                productNumber++;
                int actualValue = 0;
                if (dictPrefixNumber.TryGetValue(key, out actualValue))
                {
                    // New count
                    if (productNumber > actualValue)
                    {
                        dictPrefixNumber[key] = productNumber;
                    }
                }
                else
                {
                    dictPrefixNumber[key] = productNumber;
                }
            }
        }

        /// <summary>
        /// Gathers the visible connection entities of the visible components, reading each block
        /// name only once, because GetAllConnections returns the same definition entities for every
        /// reference to a block. dictBlocks is used only as a set, and its short values are never
        /// read.
        /// </summary>
        protected internal List<Entity> GetAllVisibleConnections()
        {
            List<Entity> childs = GetAllComponents(false, true);
            List<Entity> tconnections = new List<Entity>();
            if (childs != null && childs.Count > 0)
            {
                List<Entity> lstConnection = null;
                Dictionary<string, short> dictBlocks = new Dictionary<string, short>();
                Entity ent = null;
                Entity connection = null;
                string blockName = "";
                lstConnection = new List<Entity>();
                for (int i = 0; i < childs.Count; i++)
                {
                    ent = childs[i];
                    if (ent is BlockReference)
                    {
                        blockName = ((BlockReference)ent).BlockName;
                        if (!dictBlocks.ContainsKey(blockName))
                        {
                            lstConnection = GetAllConnections(ent);
                            dictBlocks[blockName] = 0;
                            if (lstConnection != null && lstConnection.Count > 0)
                            {
                                for (int j = 0; j < lstConnection.Count; j++)
                                {
                                    connection = lstConnection[j];
                                    // Filters on each connection entity's own Visible flag; the
                                    // owning component has already passed the layer visibility
                                    // check in GetAllComponents.
                                    if (connection.Visible)
                                    {
                                        tconnections.Add(connection);
                                    }
                                }
                            }

                        }
                    }
                }
            }

            return tconnections;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds to the caller's list instead of returning one, so that a recursive call collects
        /// every level into the same list; child ids that are not registered are skipped together
        /// with their whole subtree.
        /// </summary>
        private void GetAllChildren(Entity _parent, List<Entity> _entityList, bool recursive, bool onlySelected = false)
        {
            if (_parent == null)
            {
                return;
            }

            ComponentData compData = SeeBaseUtility.GetComponentData(_parent);
            if (compData == null)
            {
                return;
            }

            if (compData.HasChildren)
            {
                Entity compChild = null;
                for (int i = 0; i < compData.Children.Count; i++)
                {
                    compChild = FindComponent(compData.Children[i]);
                    if (compChild != null)
                    {
                        if (onlySelected)
                        {
                            if (SeeBaseUtility.IsEntitySelected(compChild))
                            {
                                _entityList.Add(compChild);
                            }
                        }
                        else
                        {
                            _entityList.Add(compChild);
                        }

                        if (recursive)
                        {
                            GetAllChildren(compChild, _entityList, recursive, onlySelected);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds connection entities without looking inside them, and descends into nested block
        /// references. A nested block name that is not found yields a null block, which the guard
        /// at the top turns into no results for that branch.
        /// </summary>
        private void GetAllConnections(Block _component, List<Entity> _listConections)
        {
            if (_component == null)
            {
                return;
            }

            foreach (Entity entity in _component.Entities)
            {
                if (SeeBaseUtility.IsEntityConnection(entity))
                {
                    _listConections.Add(entity);
                }
                else if (entity is BlockReference)
                {
                    Block seeBlock = null;
                    seePaper.Blocks.TryGetValue(((BlockReference)entity).BlockName, out seeBlock);
                    GetAllConnections(seeBlock, _listConections);
                }

            }
        }

        #endregion

    }
}
