/*
 * Fruit and food kinds numbered 0 to 11, with None last at 12 rather than 0.
 */
using UnityEngine;

public enum FruitType
{
	Pineapple = 0,
  	Watermelon = 1,
  	Peach = 2,
  	Apple = 3,
  	Shrimps = 4,
  	Sushi1 = 5,
  	Sushi2 = 6,
  	Sushi3 = 7,
  	Sushi4 = 8,
  	Sushi5 = 9,
 	Sushi6 = 10,
	Fish = 11,
	None = 12,
};
