/*
 * Changes the coin's face material when the coin touches or leaves the floor. Touching an object
 * tagged Floor shows HappyMaterial, and leaving it or the coin dying shows StressedMaterial. Awake
 * caches the Rigidbody and the Coin on the same GameObject and subscribes to the Coin's Died and
 * ChangedSkin events. A skin change shows or hides the face renderer's GameObject depending on
 * whether the selected skin data is double-sided.
 */
using CoinRush.Skins;
using UnityEngine;

namespace CoinRush.Components
{
    public class CoinFace : MonoBehaviour
    {

        
        //#region editor
        public Material HappyMaterial;
        public Material StressedMaterial;

        public Renderer ChangeTarget;
        //#endregion
        
        //#region properties
        public Coin Coin
        {
            get;
            private set;
        }

        public Rigidbody Body
        {
            get;
            private set;
        }
        //#endregion
        

        
        //#region messages
        public void OnCollisionExit(Collision data)
        {
            var collider = data.collider;

            // Only colliders tagged Floor change the face, and every other collision leaves it as
            // it is.
            if (!collider.CompareTag("Floor"))
            {
                return;
            }
            
            SetStressed();
        }

        public void OnCollisionEnter(Collision data)
        {
            var collider = data.collider;
            
            if (!collider.CompareTag("Floor"))
            {
                return;
            }

            SetHappy();
        }
        //#endregion

        
        //#region lifecycle
        public void Awake()
        {
            Body = GetComponent<Rigidbody>();

            Coin = GetComponent<Coin>();
            Coin.Died += HandleCoinDied;
            Coin.ChangedSkin += Update_Skin;
        }
        //#endregion
        
        //#region internal
        public void SetHappy()
        {
            // Assigning sharedMaterial swaps the material reference without creating a separate
            // material copy for this renderer.
            ChangeTarget.sharedMaterial = HappyMaterial;
        }

        public void SetStressed()
        {
            ChangeTarget.sharedMaterial = StressedMaterial;
        }

        public void ChangeFace()
        {
            bool isDoubleSided = SkinsState.instance.skinsData.GetIsDoubleSided();

            // Single-sided skins hide the face renderer's GameObject, and material swaps made
            // while it is hidden still apply to it.
            ChangeTarget.gameObject.SetActive(isDoubleSided);
        }
        //#endregion

        //#region messages
        private void HandleCoinDied(object sender, System.EventArgs args)
        {
            SetStressed();
        }

        private void Update_Skin(object sender, System.EventArgs args)
        {
            ChangeFace();
        }
        //#endregion
    }
}
