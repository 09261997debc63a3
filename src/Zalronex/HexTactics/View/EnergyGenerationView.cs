/*
 * Plays a short marker animation whenever the game reports energy generation. InitView must run
 * first: it takes the world generator from GameView and binds the handler to the game's
 * OnEnergyGeneration event, and OnDestroy unbinds it. Each report pauses GameRunner and spawns one
 * marker per target. Each marker sits in the source location's slot facing that target. The view
 * then waits the animation time and unpauses, and each marker destroys itself after that same
 * time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zalronex.Core;
using Zalronex.HexTactics.Core;
using Zalronex.HexTactics.Core.Commands;

namespace Zalronex.HexTactics.View
{
    public class EnergyGenerationView : Singleton<EnergyGenerationView>
    {
        /// <summary>
        /// Both prefab arrays are indexed directly by player id, so they need an entry for every id
        /// that generates energy.
        /// </summary>
        [SerializeField] 
    	[Tooltip("Index is player Id [0,1]")]
        private GameObject[] m_GenerationMarkerPrefabs;
    	
        [SerializeField]
    	[Tooltip("Index is player Id [0,1]")]
        private GameObject[] m_GenerationStaticMarkerPrefabs;

        [SerializeField] private float m_GenerationAnimationTime = 0.5f;

        private BaseWorldGenerator m_WorldGenerator;

        private EventBinder m_binder = new EventBinder();

        public void InitView(Game game)
        {
            m_WorldGenerator = Singleton<GameView>.GetInstance().WorldGenerator;
            
            m_binder.Bind<EnergyGenerationInfo>(game.Events.OnEnergyGeneration, HandleEnergyGeneration);
        }
        
        private void HandleEnergyGeneration(EnergyGenerationInfo generationInfo)
        {
	        StartCoroutine(Co_ShowGenerationMarkers(generationInfo));
        }

        /// <summary>
        /// Pause and UnPause adjust GameRunner's counter, so the game stops updating for the whole
        /// animation time while markers show.
        /// </summary>
        private IEnumerator Co_ShowGenerationMarkers(EnergyGenerationInfo generationInfo)
        {
	        Singleton<GameRunner>.GetInstance().Pause();

	        for (int i = 0; i < generationInfo.Entries.Count; i++) {
		        ShowEnergyGeneration(generationInfo.Entries[i], generationInfo.GeneratingPlayer);
	        }

	        yield return new WaitForSeconds(m_GenerationAnimationTime);
	        
	        Singleton<GameRunner>.GetInstance().UnPause();
        }

        private void ShowEnergyGeneration(EnergyGenerationInfoEntry entry, int playerId)
        {
	        int sourceLocationId = entry.GenerationSource.Location.LocationId;
	        LocationView sourceLocationView = m_WorldGenerator.FindLocation(sourceLocationId);
	        
	        for (int i = 0; i < entry.Targets.Count; i++) {
		        int targetLocationId = entry.Targets[i].Location.LocationId;
		        LocationView targetLocationView = m_WorldGenerator.FindLocation(targetLocationId);

		        Transform slot = sourceLocationView.FindEnergyGenerationSlotInDirection(targetLocationView);
		        
		        SpawnGenerationMarker(slot, playerId);
	        }
        }
	    
	    private void SpawnGenerationMarker(Transform slot, int playerId)
	    {
			// The marker is parented to the slot, so it follows the slot's position and rotation.
			GameObject generationMarkerInstance = Instantiate(m_GenerationMarkerPrefabs[playerId], slot.position, slot.rotation, slot);
			Destroy(generationMarkerInstance, m_GenerationAnimationTime);
	    }

        /// <summary>
        /// The static prefab is used only when that array has exactly two entries and the entry is
        /// set. For example, a one-entry static array falls back to the animated prefab for every
        /// player.
        /// </summary>
        public GameObject GetEnergyGenerationMarkerPrefab(int playerId)
        {
			GameObject prefab = null;
			if(m_GenerationStaticMarkerPrefabs.Length==2)
				prefab = m_GenerationStaticMarkerPrefabs[playerId];

			if(prefab==null)
				prefab = m_GenerationMarkerPrefabs[playerId];

	        return prefab;
		}

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unbinding stops the game event from calling into this destroyed view.
            m_binder.UnBindAll();
        }
    }
}
