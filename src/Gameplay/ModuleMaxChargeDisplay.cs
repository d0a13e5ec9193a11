/*
 * Shows a module's maximum charge by polling every frame rather than listening for events. A
 * destroyed module shows two fixed random letters in red. A status-affected module flickers a
 * random digit in a random colour. Any other module shows its max charge in grey.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Gameplay {
    public class ModuleMaxChargeDisplay : BasicDisplay, ISubordinateUI
	{
		[FormerlySerializedAs("superordinateRepresentation")]
        [SerializeField] private BasicVisual _superordinateRepresentation;
        
        protected string lettersOnBlow;

        public IRepresentation SuperordinateRepresentation => _superordinateRepresentation as IRepresentation;
        public IRepresentable RepresentedObject => SuperordinateRepresentation.RepresentedObject;
        private Module Module => RepresentedObject as Module;

        public override void Start() {
            base.Start();
            display.text = "";
            // Picked once at start, so a destroyed module keeps the same two letters for this
            // object's lifetime.
            lettersOnBlow = ExtensionMethods.RandomLetter() + "" + ExtensionMethods.RandomLetter();
        }

        public void Update() {
            UpdateText();
            UpdateColor();
        }

        protected virtual void UpdateText() {
            if (Module.ModuleDurability.IsDestroyed) {
                display.text = lettersOnBlow;
            } else if (Module.StatusEffectBucket.IsAffected != 0) {
                // Range with integer bounds excludes the upper bound, so the digit runs from 0 to
                // 9 and is redrawn every frame.
                display.text = UnityEngine.Random.Range(0, 10) + "";
            } else {
                display.text = Module.ChargeConfig.maxCharge + "";
            }
        }

        /// <summary>
        /// Uses the same precedence as UpdateText, with destruction ahead of status; the three
        /// cases cover every result of Range(0, 3).
        /// </summary>
        protected void UpdateColor() {
            if (Module.ModuleDurability.IsDestroyed) {
                display.color = Color.red;
            } else if (Module.StatusEffectBucket.IsAffected != 0) {
                switch(UnityEngine.Random.Range(0, 3)) {
                    case 0: display.color = Color.white; break;
                    case 1: display.color = Color.yellow; break;
                    case 2: display.color = Color.red; break;
                }
            } else {
                display.color = Color.gray;
            }
        }


    }
}
