/*
 * Backs the Hotkeys dialog, where each action has a button that arms a binding and a text box that
 * shows its current key. Clicking a button stores the action's name in bindName. The next key
 * passed to bindKey is then saved through Module1.SetHotkey, which also rewrites hotkeys.cfg, and
 * updateText refreshes every box from Module1.Hotkeys. The action names, the box order and
 * Module1.HotkeyDefaults must agree, because names are looked up in that table and boxes are
 * filled by position.
 */
namespace mmosdk_editor
{
    using System;
    using System.Windows.Forms;

    public partial class HotkeysForm
    {
        // The action whose button was clicked last: the next key pressed becomes its key.
        string bindName;

        /// <summary>
        /// Refills every box, not just the changed one. Each box shows its key's Keys enum name,
        /// such as "Oemplus" for inceditmode or "F1" for debugDrawToggle_BoundingSphere.
        /// </summary>
        void updateText()
        {
            // Index for index with Module1.HotkeyDefaults.
            TextBox[] boxes =
            {
                strafeleftBox, straferightBox, turnleftBox, turnrightBox, forwardBox, backwardBox, upBox,
                downBox, inceditmodeBox, deceditmodeBox, jumpToSpotBox, terrainTexturesBox, deselectEditBox,
                deleteEditBox, viewModeBox, objectModeBox, terrainModeBox, subMode1Box, subMode2Box,
                subMode3Box, subMode4Box, subMode5Box, subMode6Box, subMode7Box, subMode8Box,
                debugDrawToggle_BoundingSphereBox, debugDrawToggle_PositionalDataBox,
                debugDrawToggle_FramerateBox, debugDrawToggle_NamesBox, debugDrawToggle_UIBox,
                debugDrawToggle_SkyconeBox, debugDrawToggle_TerrainBox, debugDrawToggle_LargeTerrainBox,
                debugDrawToggle_UnitObjectsBox, debugDrawToggle_TextBox, debugDrawToggle_WorldObjectsBox,
                debugDrawToggle_SetToDefaultsBox, debugDrawToggle_WaterBox,
                debugDrawToggle_ExtraModelObjectsBox, debugDrawToggle_BoundingBoxBox,
                debugDrawToggle_RenderTerrainBox, debugDrawToggle_PrimitivesBox,
                debugDrawToggle_CollisionOnlyBox, debugDrawToggle_TerrainTexturesBox,
                debugDrawToggle_BSPTreeBox, debugDrawToggle_PortalsBox, debugDrawToggle_RenderExtraModelsBox,
                debugDrawToggle_UsePortalsBox, debugDrawToggle_InstanceOpaquesBox,
                debugDrawToggle_InstanceTransparentsBox, debugDrawToggle_VsyncBox,
                debugDrawToggle_BasicPixelShaderBox, debugDrawToggle_UVAnimationsBox, debugDrawToggle_FogBox,
                debugDrawToggle_NormalsBox, debugDrawToggle_SkyboxBox, debugDrawToggle_StarsBox,
                debugDrawToggle_OpaquePassBox, debugDrawToggle_NonOpaquePassBox, toggleWireframeBox,
                toggleBasicVertexShaderBox, toggleBasicPixelShaderBox,
            };
            // The loop runs over the number of boxes, so a hotkey in HotkeyDefaults without a box
            // here is simply not shown, while a box without a matching hotkey would index past the
            // end of Hotkeys.
            for (int i = 0; i < boxes.Length; i++)
                boxes[i].Text = Module1.Hotkeys[i].ToString();
        }

        /// <summary>
        /// Does nothing unless a button has armed bindName, so keys that arrive outside a binding
        /// change no setting.
        /// </summary>
        void bindKey(Keys key)
        {
            if (bindName == null)
                return;
            // The key is written to Module1.Hotkeys and to hotkeys.cfg at once.
            Module1.SetHotkey(bindName, key);
            // Disarming after one key means each button click binds exactly one key; binding
            // another requires a new click.
            bindName = null;
            // The boxes are redrawn only after the new key is in Module1.Hotkeys, so the changed
            // box shows the new key.
            updateText();
        }

        /// <summary>
        /// Each handler only arms bindName with its action's name. Clicking a second button before
        /// a key arrives replaces the first name, so the last click wins.
        /// </summary>
        void strafeleftButton_Click(object sender, EventArgs e) => bindName = "strafeleft";
        void straferightButton_Click(object sender, EventArgs e) => bindName = "straferight";
        void turnleftButton_Click(object sender, EventArgs e) => bindName = "turnleft";
        void turnrightButton_Click(object sender, EventArgs e) => bindName = "turnright";
        void forwardButton_Click(object sender, EventArgs e) => bindName = "forward";
        void backwardButton_Click(object sender, EventArgs e) => bindName = "backward";
        void upButton_Click(object sender, EventArgs e) => bindName = "up";
        void downButton_Click(object sender, EventArgs e) => bindName = "down";
        /// <summary>
        /// The strings must match HotkeyDefaults names exactly, case included, since HotkeyIndex
        /// compares with ==. A different spelling makes SetHotkey throw when the key arrives.
        /// </summary>
        void inceditmodeButton_Click(object sender, EventArgs e) => bindName = "inceditmode";
        void deceditmodeButton_Click(object sender, EventArgs e) => bindName = "deceditmode";
        void jumpToSpotButton_Click(object sender, EventArgs e) => bindName = "jumpToSpot";
        void terrainTexturesButton_Click(object sender, EventArgs e) => bindName = "terrainTextures";
        void deselectEditButton_Click(object sender, EventArgs e) => bindName = "deselectEdit";
        void deleteEditButton_Click(object sender, EventArgs e) => bindName = "deleteEdit";
        void viewModeButton_Click(object sender, EventArgs e) => bindName = "viewMode";
        void objectModeButton_Click(object sender, EventArgs e) => bindName = "objectMode";
        void terrainModeButton_Click(object sender, EventArgs e) => bindName = "terrainMode";
        /// <summary>
        /// subMode1 to subMode8 are the hotkeys that default to the digit keys D1 to D8.
        /// </summary>
        void subMode1Button_Click(object sender, EventArgs e) => bindName = "subMode1";
        void subMode2Button_Click(object sender, EventArgs e) => bindName = "subMode2";
        void subMode3Button_Click(object sender, EventArgs e) => bindName = "subMode3";
        void subMode4Button_Click(object sender, EventArgs e) => bindName = "subMode4";
        void subMode5Button_Click(object sender, EventArgs e) => bindName = "subMode5";
        void subMode6Button_Click(object sender, EventArgs e) => bindName = "subMode6";
        void subMode7Button_Click(object sender, EventArgs e) => bindName = "subMode7";
        void subMode8Button_Click(object sender, EventArgs e) => bindName = "subMode8";
        /// <summary>
        /// The debugDrawToggle handlers arm the actions that default to F1–F12, the number pad keys
        /// and single letters. Binding works the same as for the movement keys above.
        /// </summary>
        void debugDrawToggle_BoundingSphereButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_BoundingSphere";
        void debugDrawToggle_PositionalDataButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_PositionalData";
        void debugDrawToggle_FramerateButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Framerate";
        void debugDrawToggle_NamesButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Names";
        void debugDrawToggle_UIButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_UI";
        void debugDrawToggle_SkyconeButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Skycone";
        void debugDrawToggle_TerrainButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Terrain";
        void debugDrawToggle_LargeTerrainButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_LargeTerrain";
        void debugDrawToggle_UnitObjectsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_UnitObjects";
        void debugDrawToggle_TextButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Text";
        void debugDrawToggle_WorldObjectsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_WorldObjects";
        /// <summary>
        /// SetToDefaults is bound like any other entry here; this dialog gives its name no special
        /// handling.
        /// </summary>
        void debugDrawToggle_SetToDefaultsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_SetToDefaults";
        void debugDrawToggle_WaterButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Water";
        void debugDrawToggle_ExtraModelObjectsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_ExtraModelObjects";
        void debugDrawToggle_BoundingBoxButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_BoundingBox";
        void debugDrawToggle_RenderTerrainButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_RenderTerrain";
        void debugDrawToggle_PrimitivesButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Primitives";
        void debugDrawToggle_CollisionOnlyButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_CollisionOnly";
        void debugDrawToggle_TerrainTexturesButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_TerrainTextures";
        void debugDrawToggle_BSPTreeButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_BSPTree";
        void debugDrawToggle_PortalsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Portals";
        void debugDrawToggle_RenderExtraModelsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_RenderExtraModels";
        void debugDrawToggle_UsePortalsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_UsePortals";
        void debugDrawToggle_InstanceOpaquesButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_InstanceOpaques";
        void debugDrawToggle_InstanceTransparentsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_InstanceTransparents";
        void debugDrawToggle_VsyncButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Vsync";
        void debugDrawToggle_BasicPixelShaderButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_BasicPixelShader";
        void debugDrawToggle_UVAnimationsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_UVAnimations";
        void debugDrawToggle_FogButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Fog";
        void debugDrawToggle_NormalsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Normals";
        void debugDrawToggle_SkyboxButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Skybox";
        void debugDrawToggle_StarsButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_Stars";
        void debugDrawToggle_OpaquePassButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_OpaquePass";
        void debugDrawToggle_NonOpaquePassButton_Click(object sender, EventArgs e) => bindName = "debugDrawToggle_NonOpaquePass";
        /// <summary>
        /// The last three handlers arm the toggles that default to Insert, Home and End.
        /// </summary>
        void toggleWireframeButton_Click(object sender, EventArgs e) => bindName = "toggleWireframe";
        void toggleBasicVertexShaderButton_Click(object sender, EventArgs e) => bindName = "toggleBasicVertexShader";
        /// <summary>
        /// This is the last entry in HotkeyDefaults and in the boxes array. A new hotkey goes after
        /// it in both, with its own handler here.
        /// </summary>
        void toggleBasicPixelShaderButton_Click(object sender, EventArgs e) => bindName = "toggleBasicPixelShader";
    }
}
