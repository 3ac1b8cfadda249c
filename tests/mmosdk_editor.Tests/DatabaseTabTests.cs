/*
 * Drives the editor's database tab through its private handlers and fields, reached by reflection,
 * and checks the tree, the property grid and the game's stores against each other. Store index s
 * ties together three things: the top-level tree node named by the first word of
 * Module1.StoreTables[s], the prop type Props[s], and the store pointer read at that entry's byte
 * offset into the game object. Tests that check persistence close one MainForm and open a fresh
 * one, so the second form's tree is built anew from the stores rather than carried over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using mmosdk_editor;
using Xunit;

public unsafe class DatabaseTabTests
{
    /// <summary>
    /// Private instance members only; every handler and control field these helpers reach is looked
    /// up with these flags.
    /// </summary>
    const BindingFlags Own = BindingFlags.NonPublic | BindingFlags.Instance;

    // The tree's store nodes, in the order of the game's store tables.
    static readonly string[] Stores = Module1.StoreTables.Select(t => t.Split(' ')[0]).ToArray();

    /// <summary>
    /// Must stay index-aligned with StoreTables: Props[s] is the record type of store s, so
    /// CMapProp at index 14 is why the delete test works on store 14.
    /// </summary>
    static readonly Type[] Props = { typeof(CPlayerProp), typeof(CCharacterProp), typeof(CMobSpawnProp),
        typeof(CMobTemplateProp), typeof(CItemProp), typeof(CItemTemplateProp), typeof(CLootTableProp),
        typeof(CPassiveTemplateProp), typeof(CPassiveSpawnProp), typeof(CSpellProp), typeof(CQuestProp),
        typeof(CGuildProp), typeof(CAchievementProp), typeof(CInventoryItemProp), typeof(CMapProp) };

    /// <summary>
    /// Reads a private field of the form by name; a misspelt name gives a null FieldInfo and the
    /// test fails at this call.
    /// </summary>
    static T Get<T>(MainForm form, string name) => (T)typeof(MainForm).GetField(name, Own).GetValue(form);

    /// <summary>
    /// Invokes an event handler the way WinForms would, with the form as sender.
    /// </summary>
    static void Call(MainForm form, string handler, EventArgs e) =>
        typeof(MainForm).GetMethod(handler, Own).Invoke(form, new object[] { form, e });

    /// <summary>
    /// Menu handlers follow the designer's naming, so "add" calls addToolStripMenuItem_Click.
    /// </summary>
    static void Menu(MainForm form, string item) => Call(form, item + "ToolStripMenuItem_Click", EventArgs.Empty);

    /// <summary>
    /// The add and duplicate tests put a prop in the grid this way before clicking the menu item.
    /// </summary>
    static void Select(MainForm form, object prop) => Get<PropertyGrid>(form, "databasePropertyGrid").SelectedObject = prop;

    /// <summary>
    /// Children of the store's top-level node, which is found by key, the store's name.
    /// </summary>
    static TreeNodeCollection Nodes(MainForm form, int store) => Get<TreeView>(form, "databaseObjectsTreeView").Nodes[Stores[store]].Nodes;

    static int Id(object prop) => (int)prop.GetType().GetProperty("ID").GetValue(prop);

    /// <summary>
    /// The second word of a store table entry is a byte offset into the game object, and the store
    /// pointer is read from that address.
    /// </summary>
    static void* Store(int store) => *(void**)((byte*)Module1.GetGame() + int.Parse(Module1.StoreTables[store].Split(' ')[1]));

    /// <summary>
    /// ID and Dirty are left out, so Fill never touches identity or save state and Values compares
    /// only record content.
    /// </summary>
    static PropertyInfo[] Fields(object prop) => prop.GetType().GetProperties().Where(p => p.Name != "ID" && p.Name != "Dirty").ToArray();

    // A distinct value in every field: strings past std::string's 15 inline characters, no zeros.
    static object Fill(object prop, int seed)
    {
        var fields = Fields(prop);
        for (int i = 0; i < fields.Length; i++)
        {
            var t = fields[i].PropertyType;
            // Strings take the field name and seed. Floats get the seed plus a quarter per field
            // index, so seed 2, field 3 gives 2.75. Enums skip their first value by cycling from
            // index 1: with three values, field 4 picks 1 + 4 % 2 = 1. Every other field gets seed
            // * 100 + i, so field 2 of seed 1 gets 102.
            fields[i].SetValue(prop, t == typeof(string) ? fields[i].Name + " of record " + seed : t == typeof(float) ? seed + i / 4f
                : t.IsEnum ? Enum.GetValues(t).GetValue(1 + i % (Enum.GetValues(t).Length - 1)) : (object)(seed * 100 + i));
        }
        // Returns the same object so the call can be nested in Select or Values.
        return prop;
    }

    /// <summary>
    /// Flattens the content fields into one string, so a single equality compares a whole record.
    /// </summary>
    static string Values(object prop) => string.Join("|", Fields(prop).Select(p => p.Name + "=" + p.GetValue(prop)));

    // The one node the action adds to the store, under an ID no record had.
    static TreeNode Added(MainForm form, int store, Action action)
    {
        // IDs present before the action; the new node is the one whose ID is not among them.
        var before = Nodes(form, store).Cast<TreeNode>().Select(n => Id(n.Tag)).ToList();
        action();
        // Exactly one node must appear, which rules out a doubled or shrunken list.
        Assert.Equal(before.Count + 1, Nodes(form, store).Count);
        var node = Assert.Single(Nodes(form, store).Cast<TreeNode>(), n => !before.Contains(Id(n.Tag)));
        // Rules out an ID of zero or below for the new record.
        Assert.True(Id(node.Tag) > 0);
        return node;
    }

    [Fact]
    public void AddedRowsOfEveryStoreAreListedAfterARestart()
    {
        // IDs added by the first form, looked up again by the second.
        var ids = new int[Stores.Length];
        using (var form = new MainForm(new string[0]))
            for (int s = 0; s < Stores.Length; s++)
            {
                Select(form, Activator.CreateInstance(Props[s]));
                ids[s] = Id(Added(form, s, () => Menu(form, "add")).Tag);
            }
        using (var form = new MainForm(new string[0]))
            for (int s = 0; s < Stores.Length; s++)
            {
                // The rebuilt tree lists every row the store holds, not only the rows added here.
                Assert.Equal(Module1.Store_GetSize(Store(s)), Nodes(form, s).Count);
                var node = Nodes(form, s)[ids[s].ToString()];
                Assert.IsType(Props[s], node.Tag);
                Assert.Equal(ids[s], Id(node.Tag));
                // A freshly loaded record carries the same image key that saving gives a node.
                Assert.Equal("green_light.bmp", node.ImageKey);
                // Each store has a public static dictionary named after it plus "Props", keyed by
                // ID; the node's tag must be that very object, so both refer to one record.
                var props = (System.Collections.IDictionary)typeof(MainForm).GetField(Stores[s] + "Props").GetValue(null);
                Assert.Same(node.Tag, props[ids[s]]);
            }
    }

    [Fact]
    public void GridEditThenSaveReachesTheRowOfEveryStore()
    {
        var expected = new string[Stores.Length];
        var ids = new int[Stores.Length];
        using (var form = new MainForm(new string[0]))
        {
            var tree = Get<TreeView>(form, "databaseObjectsTreeView");
            for (int s = 0; s < Stores.Length; s++)
            {
                Select(form, Activator.CreateInstance(Props[s]));
                // Selecting the new node and double-clicking it loads its prop into the grid,
                // where the test then fills it.
                tree.SelectedNode = Added(form, s, () => Menu(form, "add"));
                Call(form, "databaseObjectsTreeView_DoubleClick", EventArgs.Empty);
                var prop = Get<PropertyGrid>(form, "databasePropertyGrid").SelectedObject;
                ids[s] = Id(prop);
                expected[s] = Values(Fill(prop, s + 1));
                // Raised with null arguments as after a grid edit; it marks the record unsaved and
                // turns the node red.
                Call(form, "databasePropertyGrid_PropertyValueChanged", null);
                Assert.Equal("red_light.bmp", tree.SelectedNode.ImageKey);
                // Saving clears Dirty and restores the green image before the next store is
                // handled.
                Menu(form, "saveCurrent");
                Assert.False((bool)((CCommonProp)prop).Dirty);
                Assert.Equal("green_light.bmp", tree.SelectedNode.ImageKey);
            }
        }
        // A fresh form must show the filled values, so the save reached the stored row.
        using (var form = new MainForm(new string[0]))
            for (int s = 0; s < Stores.Length; s++)
                Assert.Equal(expected[s], Values(Nodes(form, s)[ids[s].ToString()].Tag));
    }

    [Fact]
    public void DuplicateAddsACopyUnderAFreshId()
    {
        using (var form = new MainForm(new string[0]))
            for (int s = 0; s < Stores.Length; s++)
            {
                // Seeds from 50 keep these values apart from the records other tests write.
                var prop = Fill(Activator.CreateInstance(Props[s]), 50 + s);
                Select(form, prop);
                var node = Added(form, s, () => Menu(form, "duplicateCurrent"));
                Assert.Equal(Values(prop), Values(node.Tag));
                // Tree and store must stay the same size after the copy.
                Assert.Equal(Nodes(form, s).Count, Module1.Store_GetSize(Store(s)));
            }
    }

    [Fact]
    public void DeleteThroughTheStoreTakesTheRowAndTheNode()
    {
        int id;
        using (var form = new MainForm(new string[0]))
        {
            Select(form, new CMapProp());
            id = Id(Added(form, 14, () => Menu(form, "add")).Tag);
            // Delete's Yes branch for a map.
            Module1.MapsStore_RemoveItem(Store(14), id);
            // Rebuilds the map nodes from the store so the tree reflects the removal.
            form.InitDatabaseDataNodeMaps();
            Assert.False(Nodes(form, 14).ContainsKey(id.ToString()));
        }
        // A fresh form confirms the row is gone from the store, not only from the old tree.
        using (var form = new MainForm(new string[0]))
            Assert.False(Nodes(form, 14).ContainsKey(id.ToString()));
    }

    /// <summary>
    /// All descendants of a control, depth first, each listed before its own children.
    /// </summary>
    static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    [Fact]
    public void DeleteKeyAsksToDeleteTheRecordOutsideATextFieldOnly()
    {
        using (var form = new MainForm(new string[0]))
        using (var timer = new Timer { Interval = 50 })
        {
            // Showing the form creates the window handles that the key messages are sent to.
            form.Show();
            bool asked = false;
            // The confirmation window runs its own modal loop, during which this timer ticks;
            // setting its DialogResult to No closes it and records that it appeared.
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Confirm").ToList())
                {
                    asked = true;
                    box.DialogResult = DialogResult.No;
                }
            };
            timer.Start();
            // As the message loop does: the key goes to the focused control unless it is a command key.
            void Press(Control target)
            {
                var msg = Message.Create(target.Handle, 0x100 /* WM_KEYDOWN */, (IntPtr)Keys.Delete, IntPtr.Zero);
                // PreProcessMessage returns true when the key was taken as a command key, such as
                // a form shortcut; only otherwise does the control's own WndProc get it.
                if (!target.PreProcessMessage(ref msg))
                    typeof(Control).GetMethod("WndProc", Own).Invoke(target, new object[] { msg });
            }
            // The first text box found inside the grid serves as the text field.
            var field = All(Get<PropertyGrid>(form, "databasePropertyGrid")).OfType<TextBoxBase>().First();
            field.Text = "Knights";
            // With the caret at 0, Delete removes the K, so "nights" shows the text box kept the
            // key.
            field.SelectionStart = 0;
            Press(field);
            Assert.Equal("nights", field.Text);
            Assert.False(asked);
            // Outside a text field the same key reaches the delete command and the confirmation
            // appears.
            Press(Get<TreeView>(form, "databaseObjectsTreeView"));
            Assert.True(asked);
        }
    }
}
