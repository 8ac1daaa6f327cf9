using UnityEngine;
using Muneris;

class MunerisPurchaseDelegate 
{
	
}
