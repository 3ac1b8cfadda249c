namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class MainForm
    {
        /// <summary>
        /// One root node per map of the world's map manager, its Tag the map's ID.
        /// </summary>
        public unsafe void InitWorldObjectNodes()
        {
            this.worldObjectsTreeView.Nodes.Clear();
            std.wo* maps = Module1.GetMapList(Module1.GetMapManager(Module1.GetGameWorld()));
            for (uint i = 0; i < Module1.GetSize(maps); i++)
            {
                CMap* map = *Module1.GetAt(maps, i);
                this.worldObjectsTreeView.Nodes.Add(Module1.GetID(map) + " " + Module1.GetString((std.@string*)((Byte*)map + 8))).Tag = Module1.GetID(map);
            }
        }

        /// <summary>
        /// A map node becomes the current map (the one Save Map saves) and gets the map's root
        /// world object; an object node gets its children, each with a CWorldGfxObjectProp of its
        /// fields.
        /// </summary>
        public unsafe void InitWorldObjectNode(TreeNode node)
        {
            node.Nodes.Clear();
            if (node.Parent == null)
            {
                Module1.SetCurrentMap(Module1.GetGameWorld(), (int)node.Tag);
                node.Nodes.Add("Terrain").Tag = (IntPtr)Module1.GetMapRoot(Module1.GetGameWorld(), (int)node.Tag);
            }
            else
            {
                std.xc* objects = Module1.GetObjectList((CWorldGfxObject*)(IntPtr)node.Tag);
                for (uint i = 0; i < Module1.GetSize(objects); i++)
                {
                    CWorldGfxObject* worldObject = *Module1.GetAt(objects, i);
                    CWorldGfxObjectProp prop = new CWorldGfxObjectProp();
                    prop.Flag1 = Module1.GetFlag1(worldObject);
                    prop.Flag2 = Module1.GetFlag2(worldObject);
                    prop.Field276 = Module1.GetField276(worldObject);
                    prop.m_WorldObject = (IntPtr)worldObject;
                    node.Nodes.Add("Tile " + i).Tag = prop;
                }
            }
            node.Expand();
        }

        /// <summary>
        /// The first commit's caller passes 0 for the object; the prop names the object it was
        /// read from. Byte 248 (Flag1) marks the object unsaved.
        /// </summary>
        public unsafe void SavePropClassToObject_WorldGfxObject(int worldObject, CWorldGfxObjectProp prop)
        {
            Byte* obj = (Byte*)prop.m_WorldObject;
            *(obj + 249) = (Byte)(prop.Flag2 ? 1 : 0);
            *(Int32*)(obj + 276) = prop.Field276;
            *(obj + 248) = 1;
            prop.Flag1 = true;
        }

        private void newMapToolStripMenuItem_Click(object sender, EventArgs e)
        {
            promptForSavingUnsavedMap();
            using (NewMapForm newMapForm = new NewMapForm())
            {
                if (newMapForm.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        CreateNewMap(newMapForm);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                    {
                        MessageBox.Show(this, ex.Message, "New Map");
                    }
                }
            }
        }

        /// <summary>
        /// The dialog's numbers are read first, so one that does not parse throws before anything
        /// is made.
        /// </summary>
        internal unsafe void CreateNewMap(NewMapForm newMapForm)
        {
            int mapId = newMapForm.getMapId();
            uint width = newMapForm.getTilesWidth();
            uint depth = newMapForm.getTilesDepth();
            float height = newMapForm.getDefaultHeight();
            CMap* map = Module1.CMap_CMap((CMap*)Module1.@new((uint)sizeof(CMap)));
            Module1.SetID(map, mapId);
            Module1.SetString((std.@string*)((Byte*)map + 8), newMapForm.getMapName());
            Module1.SetString((std.@string*)((Byte*)map + 32), newMapForm.getMapTextName());
            Module1.MapsStore_AddItem(*(void**)((Byte*)Module1.GetGame() + 176), map);
            Module1.CreateMap(Module1.GetGameWorld(), mapId, width, depth, height, newMapForm.getDefaultTexture());
            InitDatabaseDataNodeMaps();
            InitWorldObjectNodes();
        }

        /// <summary>
        /// Only characters, mob spawns and passive spawns have a place in the world.
        /// </summary>
        private unsafe void jumpToToolStripMenuItem_Click(object sender, EventArgs e)
        {
            object SelectedObj = databasePropertyGrid.SelectedObject;
            if (SelectedObj == null)
            {
                return;
            }
            if (SelectedObj.GetType() == typeof(CCharacterProp))
            {
                CCharacterProp prop = (CCharacterProp)SelectedObj;
                Module1.MoveCamera(Module1.GetGameWorld(), prop.MapId, prop.X, prop.Y, prop.Z);
            }
            if (SelectedObj.GetType() == typeof(CMobSpawnProp))
            {
                CMobSpawnProp prop = (CMobSpawnProp)SelectedObj;
                Module1.MoveCamera(Module1.GetGameWorld(), prop.MapId, prop.X, prop.Y, prop.Z);
            }
            if (SelectedObj.GetType() == typeof(CPassiveSpawnProp))
            {
                CPassiveSpawnProp prop = (CPassiveSpawnProp)SelectedObj;
                Module1.MoveCamera(Module1.GetGameWorld(), prop.MapId, prop.X, prop.Y, prop.Z);
            }
        }
    }
}
