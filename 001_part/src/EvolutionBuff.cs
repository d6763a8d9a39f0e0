/*
 * Holds one named numeric buff parsed from a key and string value.
 */
using System;

	[System.Serializable]
	public class EvolutionBuff
	{
		public string key;
		public float amount;
		
		public virtual  void  Inti( string  _key ,  string  _val  ) 
		{
			this.key = _key;
			this.amount = float.Parse(_val);
		}
	}
