/*
 * Tests for XP persistence, store ownership, and costume choice and preview, run under xUnit
 * against the game classes. Each test gets its own empty temporary PlayerPrefs folder through the
 * PLAYERPREFS_DIR variable and a reset Engine. Dispose puts back the saved costume choice and the
 * old variable, resets the Engine again, then deletes the folder.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// XP kept across a save and a wake, store ownership through CInAppPurchase, and the chosen costume.
/// </summary>
public class GameClassesTests : IDisposable
{
	/// <summary>
	/// May be null if the variable was unset; Dispose writes it back either way.
	/// </summary>
	readonly string m_OldPrefsDir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
	/// <summary>
	/// A new GUID per test instance, so no two tests share a prefs folder.
	/// </summary>
	readonly string m_PrefsDir = Path.Combine(Path.GetTempPath(), "prefs_" + Guid.NewGuid().ToString("N"));

	public GameClassesTests()
	{
		// An empty prefs folder, so nothing saved by an earlier run is read back
		Directory.CreateDirectory(m_PrefsDir);
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", m_PrefsDir);
		Engine.Reset();
	}

	public void Dispose()
	{
		// "default" is no costume for both readers; CStats outlives Engine.Reset
		CStats.SetValue(eKey.PERSIST_GAME_CostumeChoice, "default");
		Environment.SetEnvironmentVariable("PLAYERPREFS_DIR", m_OldPrefsDir);
		Engine.Reset();
		Directory.Delete(m_PrefsDir, true);
	}

	[Fact]
	public void XPIsKeptAcrossSaveAndWake()
	{
		CXPManager xp = new GameObject("GameManager").AddComponent<CXPManager>();
		xp.AddXP(40f);
		// Goes through the singleton, so the total is 40 + 2.5 = 42.5 only if Instance is the same
		// component as xp.
		CXPManager.Instance.AddXP(2.5f);
		xp.Save();
		PlayerPrefs.Save();										// as GameManager.Save does next

		Engine.Reset();
		CXPManager woken = new GameObject("GameManager").AddComponent<CXPManager>();
		// After the reset, the new component is expected to become the singleton and load the
		// saved 42.5.
		Assert.Same(woken, CXPManager.Instance);
		Assert.Equal(42.5f, woken.m_XP);
		// 42.5 + 1 = 43.5, so adding continues from the loaded value.
		woken.AddXP(1f);
		Assert.Equal(43.5f, woken.m_XP);
	}

	[Fact]
	public void IsPurchasedFollowsIAPManagerOwnership()
	{
		new GameObject("IAPManager").AddComponent<IAPManager>();
		CInAppPurchase tag = ScriptableObject.CreateInstance<CInAppPurchase>();
		tag.m_Identifier = "free";
		Assert.True(tag.IsPurchased());
		tag.m_Identifier = "songpack.notbought";
		Assert.False(tag.IsPurchased());
	}

	[Fact]
	public void EquipChoosesTheRowsCostumeAndPreviewLeavesTheChoice()
	{
		CPlayerStoreOutfits outfits = new GameObject("GameManager").AddComponent<CPlayerStoreOutfits>();
		CStoreItem row = new GameObject("Row").AddComponent<CStoreItem>();
		row.m_Id = "outfit.clothing.igc.100";

		outfits.EquipOutfit(row);
		Assert.Equal(row.m_Id, CStats.GetValue(eKey.PERSIST_GAME_CostumeChoice, "default"));
		// Previewing another id must leave the stored choice at the equipped row.
		outfits.PreviewOutfit("outfit.clothing.igc.250");
		Assert.Equal(row.m_Id, CStats.GetValue(eKey.PERSIST_GAME_CostumeChoice, "default"));
	}

	[Fact]
	public void PreviewShowsOnlyTheLastCostumeOnTheAnchor()
	{
		CPlayerStoreOutfits outfits = new GameObject("GameManager").AddComponent<CPlayerStoreOutfits>();
		outfits.m_PreviewAnchor = new GameObject("PreviewStage");
		// Each costume's prefab path now resolves to its own object.
		Resources.HostRegister(outfits.GetCostumePrefab("a"), new GameObject("CostumeA"));
		Resources.HostRegister(outfits.GetCostumePrefab("b"), new GameObject("CostumeB"));

		outfits.PreviewOutfit("a");
		outfits.PreviewOutfit("b");
		// The children are counted only after a frame has run.
		Engine.Frame();
		Transform stage = outfits.m_PreviewAnchor.transform;
		Assert.Equal(1, stage.childCount);
		// StartsWith, because instantiated copies can carry a suffix after the name.
		Assert.StartsWith("CostumeB", stage.GetChild(0).name);
	}
}
