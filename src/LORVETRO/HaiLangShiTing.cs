/*
 * At Start, reads the material's "_Speed", sets it to 0, then writes the read value back. Reading
 * .material gives this renderer its own material instance.
 */
using UnityEngine;

namespace LORVETRO
{
    public class HaiLangShiTing : MonoBehaviour
    {
        public float num;
        private void Start()
        {
            num = transform.GetComponent<SpriteRenderer>().material.GetFloat("_Speed");
            transform.GetComponent<SpriteRenderer>().material.SetFloat("_Speed", 0);
            transform.GetComponent<SpriteRenderer>().material.SetFloat("_Speed", num);
        }
    }
}
