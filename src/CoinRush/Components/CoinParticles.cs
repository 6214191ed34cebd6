/*
 * Spawns a copy of the hit-particle object at the coin's position each time the Coin on this
 * GameObject reports an obstacle collision.
 */
using HyperCasual.Extensions;
using CoinRush.Utilities;
using UnityEngine;

namespace CoinRush.Components
{
    public class CoinParticles : MonoBehaviour
    {
        //#region editor
        public GameObject HitParticles;
        //#endregion
        
        //#region lifecycle
        public void Awake()
        {
            // The template is kept inactive, so only the instantiated copies are ever shown.
            HitParticles.SetActive(false);
            
            var coin = GetComponent<Coin>();
            coin.CollidedWithObstacle += HandleObstacleCollision;
        }
        //#endregion

        //#region internal
        private void HandleObstacleCollision(object sender, HyperCasual.Data.ValueArgs<GameObject> args)
        {
            // Each copy is activated as soon as it is instantiated, because the template it is
            // cloned from is inactive.
            var new_hit_particle = GameUtilities.InstantiateEntity.Perform(HitParticles).SetActiveState(true);
            
            new_hit_particle.transform.position = transform.position;
        }
        //#endregion
    }
}
