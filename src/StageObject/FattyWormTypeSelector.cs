/*
 * Shows exactly one randomly chosen seed renderer at start, unless the EnemyBase on the same
 * object is already dead or disabled; the list needs at least one entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StageObject {
	public class FattyWormTypeSelector : MonoBehaviour {
		public List<Renderer> seedRendererList = new List<Renderer>();

		void Start () {
			EnemyBase enemyBase = GetComponent<EnemyBase>();
			if (enemyBase != null && enemyBase.IsDeadOrDisable)
				return;

			seedRendererList.ForEach(ren => ren.enabled = false);
			// Integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
			seedRendererList[Random.Range(0, seedRendererList.Count)].enabled = true;
		}
	}
}
