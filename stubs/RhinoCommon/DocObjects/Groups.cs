// Part of the stand-in for the Rhino host API (RhinoCommon): the document's groups and the objects' group membership.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino
{
    public partial class RhinoDoc
    {
        private DocObjects.Tables.GroupTable groups;
        public DocObjects.Tables.GroupTable Groups => groups ?? (groups = new DocObjects.Tables.GroupTable(this));
    }
}

namespace Rhino.DocObjects
{
    public partial class Group : ModelComponent
    {
        internal bool IsDeleted;
        public void ClearId() => Id = Guid.Empty;
        public void Dispose() { }
    }

    public partial class ObjectAttributes
    {
        private int[] groupList = new int[0];
        /// <summary>The indices of the groups the object belongs to, or null when it is in none.</summary>
        public int[] GetGroupList() => groupList.Length == 0 ? null : (int[])groupList.Clone();
        internal void AddToGroup(int groupIndex)
        {
            if (!groupList.Contains(groupIndex)) groupList = groupList.Concat(new[] { groupIndex }).ToArray();
        }
        internal void RemoveFromGroup(int groupIndex) => groupList = groupList.Where(i => i != groupIndex).ToArray();
    }

    public partial class RhinoObject
    {
        public int[] GetGroupList() => Attributes.GetGroupList();
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class GroupTable
    {
        private readonly RhinoDoc doc;
        private readonly List<Group> groups = new List<Group>();
        internal GroupTable(RhinoDoc doc) { this.doc = doc; }

        /// <summary>Adds a new group holding the objects; returns its index.</summary>
        public int Add(IEnumerable<Guid> objectIds)
        {
            int index = groups.Count;
            groups.Add(new Group { Name = "Group" + (index + 1).ToString("D2"), Index = index });
            foreach (var id in objectIds)
            {
                var obj = doc.Objects.Find(id);
                if (obj == null) continue;
                obj.Attributes.AddToGroup(index);
                obj.committedAttributes.AddToGroup(index);
            }
            return index;
        }

        public Group FindIndex(int groupIndex) => groupIndex >= 0 && groupIndex < groups.Count && !groups[groupIndex].IsDeleted ? groups[groupIndex] : null;

        /// <summary>Deletes the group; its objects stay in the document, out of the group.</summary>
        public bool Delete(Group group) => group != null && Delete(group.Index);
        private bool Delete(int groupIndex)
        {
            var group = FindIndex(groupIndex);
            if (group == null) return false;
            group.IsDeleted = true;
            foreach (var obj in doc.Objects.FindByGroup(groupIndex) ?? new RhinoObject[0])
            {
                obj.Attributes.RemoveFromGroup(groupIndex);
                obj.committedAttributes.RemoveFromGroup(groupIndex);
            }
            return true;
        }
    }

    public partial class ObjectTable
    {
        /// <summary>The objects in the group, or null when there are none.</summary>
        public RhinoObject[] FindByGroup(int groupIndex)
        {
            var found = objects.Where(o => !o.IsDeleted && o.committedAttributes.GetGroupList()?.Contains(groupIndex) == true).Select(o => o.LookedUp()).ToArray();
            return found.Length == 0 ? null : found;
        }
    }
}
