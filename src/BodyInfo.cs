/*
 * Holds the settings for building one character body: which existing body to clone, the display
 * tokens and UI colour, offsets for the model, aim origin and camera pivot, portrait, crosshair
 * and pod prefabs, and base stats with their per-level growth. Every field has a default, so a
 * caller only sets what differs. Strings start empty, prefabs and textures start null, and stats
 * start at a plain 100 health, 12 damage, 7 speed and one jump.
 */
using R2API;
using RoR2;
using System.Linq;
using UnityEngine;

/// <summary>
/// Fields are plain mutable values with no checks, so an empty name or a negative stat is kept
/// exactly as given.
/// </summary>
internal class BodyInfo
{
    /// <summary>
    /// Base body to use, needed components are cloned from its prefab
    /// </summary>
    internal string sourceBody = "";

    /// <summary>
    /// Name of our body, make SURE this is unique
    /// </summary>
    internal string bodyName = "";

    /// <summary>
    /// the name token of the character used in the character select, shows up as all capitals
    /// </summary>
    internal string bodyNameToken = "";

    /// <summary>
    /// the subtitle displayed in the character select, next to the name
    /// </summary>
    internal string subtitleNameToken = "";

    /// <summary>
    /// color of your characters UI elements
    /// </summary>
    internal Color bodyColor = Color.white;
    /// <summary>
    /// Unlike the fields around it, these three offsets are public; the defaults put the model base
    /// at y = -0.9.
    /// </summary>
    public Vector3 modelBasePosition = new Vector3(0f, -0.9f, 0f);
    /// <summary>
    /// The default aim origin sits at y = 1.4, which is 2.3 units above the default model base.
    /// </summary>
    public Vector3 aimOrigin = new Vector3(0f, 1.4f, 0f);
    /// <summary>
    /// The default camera pivot at y = 1.59 sits 0.19 units above the default aim origin.
    /// </summary>
    public Vector3 cameraPivot = new Vector3(0f, 1.59f, 0f);

    /// <summary>
    /// The portrait used in the character select screen, use this to replace the portrait displayed while on the character select screen
    /// </summary>
    internal Texture characterPortrait = null;

    /// <summary>
    /// The crosshair (reticle) used by the character
    /// </summary>
    internal GameObject crosshair = null;
    /// <summary>
    /// Defaults to null like the portrait and crosshair, so the value stays empty unless a caller
    /// assigns a prefab.
    /// </summary>
    internal GameObject podPrefab = null;

    /// <summary>
    /// Maximum health at level 1
    /// </summary>
    internal float maxHealth = 100f;
    /// <summary>
    /// health gained per level
    /// </summary>
    internal float healthGrowth = 2;
    /// <summary>
    /// Health regeneration per second
    /// </summary>
    internal float healthRegen = 0f;

    /// <summary>
    /// Maximum shield at level 1
    /// </summary>
    internal float shield = 0f;
    /// <summary>
    /// shield gained per level
    /// </summary>
    internal float shieldGrowth = 0f;

    /// <summary>
    /// movement speed while grounded
    /// </summary>
    internal float moveSpeed = 7f;
    /// <summary>
    /// movment speed gained per level
    /// </summary>
    internal float moveSpeedGrowth = 0f;
    /// <summary>
    /// how fast they reach movement speed while running
    /// </summary>
    internal float acceleration = 80f;

    /// <summary>
    /// how high they jump
    /// </summary>
    internal float jumpPower = 15f;
    /// <summary>
    /// height gained per level
    /// </summary>
    internal float jumpPowerGrowth = 0f;
    /// <summary>
    /// double? triple? jump
    /// </summary>
    internal int jumpCount = 1;

    /// <summary>
    /// base damage
    /// </summary>
    internal float damage = 12f;
    /// <summary>
    /// basically your weapon refire rate
    /// </summary>
    internal float attackSpeed = 1f;
    /// <summary>
    /// attack speed gained per level
    /// </summary>
    internal float attackSpeedGrowth = 0f;
    /// <summary>
    /// armor, reduces damage you take. 100 armor = 50% damage taken roughly. 200 armor = 33% damage taken. etc.
    /// </summary>
    internal float armor = 0f;
    /// <summary>
    /// Armor gained per level
    /// </summary>
    internal float armorGrowth = 0f;
    /// <summary>
    /// critical strike chance, 1 is 1%, 2 is 2% etc
    /// </summary>
    internal float crit = 1f;
    /// <summary>
    /// critical strike chance gained per level
    /// </summary>
    internal float critGrowth = 0f;
}
