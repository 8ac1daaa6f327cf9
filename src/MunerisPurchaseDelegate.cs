/*
 * Declares a purchase delegate type that holds no members.
 */
using UnityEngine;
using static Muneris;

class MunerisPurchaseDelegate 
{
	
}
