/*
 * Clones skill prefabs from "skills/prefabs/", named either by a configuration's asset name or by
 * a data object's fileName, and returns their Skill component. Only the data path applies saved
 * state. Nothing is cached.
 */
using UnityEngine;

public class SkillFactory : BasicManager<SkillFactory>
{
	public Skill InstantiateSkill(SkillConfiguration skillConfig)
	{
		// Uses the string loader with the configuration's asset name.
		GameObject gameObject = LoadSkillPrefabFromResources(skillConfig.name);
		if (gameObject == null)
		{
			Debug.LogError("[SkillFactory] Skill prefab not found for fileName " + skillConfig.name, this);
			return null;
		}
		return Object.Instantiate(gameObject).GetComponent<Skill>();
	}

	public Skill InstantiateSkill(DataObjectSkill dataObject)
	{
		GameObject gameObject = LoadSkillPrefabFromResources(dataObject.fileName);
		if (gameObject == null)
		{
			Debug.LogError("[SkillFactory] Skill prefab not found for fileName " + dataObject.fileName, this);
			return null;
		}
		Skill component = Object.Instantiate(gameObject).GetComponent<Skill>();
		// Saved skill state is applied to the clone, never to the prefab.
		component.EstablishFromDataObject(dataObject);
		return component;
	}

	private GameObject LoadSkillPrefabFromResources(SkillConfiguration skillConfig)
	{
		return Resources.Load("skills/prefabs/" + skillConfig.name) as GameObject;
	}

	private GameObject LoadSkillPrefabFromResources(string code)
	{
		return Resources.Load("skills/prefabs/" + code) as GameObject;
	}
}
