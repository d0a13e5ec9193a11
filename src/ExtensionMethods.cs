/*
 * Static helpers shared across the game: localization lookup through the LocalizationManager
 * singleton, list randomizing (an in-place shuffle, a weighted pick, and uniform or seeded element
 * picks), conversion between JackColor values and their lowercase names, signed number text, lazy
 * permutations and a ForEach over any sequence. The random helpers draw from UnityEngine.Random,
 * so they share Unity's global random state. The seeded RandomElement is the exception and uses
 * its own System.Random.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Linq;

public static class ExtensionMethods 
{
    public static string Localize(this string localizationString, Dictionary<string, string> dynamicContent = null )
    {
        // The key and the optional substitutions go unchanged to the LocalizationManager
        // singleton.
        return BasicManager<LocalizationManager>.instance.GetLocalizedContent ( localizationString, dynamicContent );
    }

    //Fisher-Yates shuffle
    public static void Shuffle<T>(this List<T> list) 
    {  
        int n = list.Count;  
        for (int i = 0; i < n - 1; i++) 
        {  
            // With int arguments Range excludes the max, so rnd lies in [i, n-1]. Allowing i
            // itself lets an element stay in place, which keeps every ordering equally likely. The
            // loop stops at n-2 because the last slot has only itself left.
            int rnd = UnityEngine.Random.Range(i,n);
            T value = list[i];  
            list[i] = list[rnd];  
            list[rnd] = value;  
        } 
    }

    public static T PickObjectByChance<T> ( this List<Tuple<float, T>> pickOptions) 
    {
        // This is a sorted copy, highest weight first, so the caller's list keeps its order.
        // Weights need not sum to 1. For example, weights 3 and 1 give a total of 4 and a pick in
        // [0,4], and the walk below returns the weight-3 item whenever pick <= 3.
        var orderedPickOptions = pickOptions.OrderByDescending(x => x.Item1).ToList();

        float totalProbabilityRange = pickOptions.Sum(x => x.Item1);
        float pick = UnityEngine.Random.value * totalProbabilityRange;

        int index = 0;
        // The running sum starts at the largest weight, so an empty list throws here.
        float accumulatedProbabilityRange = orderedPickOptions.ToArray()[0].Item1;

        // The walk advances until the cumulative weight reaches pick. The item returned is the
        // first whose running sum is >= pick.
        while (pick > accumulatedProbabilityRange && index < orderedPickOptions.ToArray().Length ) 
        {
            index = index + 1;
            accumulatedProbabilityRange = accumulatedProbabilityRange + orderedPickOptions[index].Item1;
        }

        return orderedPickOptions[index].Item2;         
    }

    public static T RandomElement<T>(this List<T> list)
    {
        // The int Range excludes the max, so any index from 0 to Count-1 can come up. An empty
        // list throws on the indexer.
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    //returns same element for the same seed
    public static T RandomElement<T>(this List<T> list, int seed)
    {
        // A fresh System.Random is made on each call. The same seed with the same list length
        // therefore gives the same index every time, independent of UnityEngine.Random.
        var randomizer = new System.Random(seed);
        return list[randomizer.Next(0, list.Count)];
    }

    public static List<JackColor> AllJackColors()
    {
        // Only the three regular colors are listed; universal and viral are left out.
        return new List<JackColor> { JackColor.red, JackColor.green, JackColor.blue };
    }


    public static string CurrentColorString(this JackColor current)
    {
        // These lowercase names are the ones CurrentFromString reads back. Any other value gives
        // "undefined".
        return current == JackColor.red ? "red" :
               current == JackColor.green ? "green" :
               current == JackColor.blue ? "blue" :
               current == JackColor.universal ? "universal" :
               current == JackColor.viral ? "viral" :
               "undefined";
    }

    public static JackColor RandomJackColor()
    {
        float roll = UnityEngine.Random.value;

        // The roll splits into rough thirds. Values up to 0.33 give red, values strictly between
        // 0.33 and 0.66 give green, and values from 0.66 up give blue.
        if ( roll <= 0.33f )
        {
            return JackColor.red;
        }

        if ( roll > 0.33f && roll < 0.66f )
        {
            return JackColor.green;
        }

        return JackColor.blue;
    }

    public static JackColor CurrentFromString(string currentString)
    {
        // This is the inverse of CurrentColorString, plus "random", which rolls one of the three
        // regular colors. Any other text, "undefined" included, falls back to universal.
        return currentString == "red" ? JackColor.red :
               currentString == "green" ? JackColor.green :
               currentString == "blue" ? JackColor.blue :
               currentString == "universal" ? JackColor.universal :
               currentString == "viral" ? JackColor.viral :
               currentString == "random" ? RandomJackColor() :
               JackColor.universal;
    }

    public static char RandomLetter()
    {
        string letters = "$%#@!?;:^&*acdefghijklmnpqrtuvwxyACDEFGHJKLMNPQRTUVWXY";
        // Each character of the fixed set is equally likely, since Range excludes Length.
        var randomizedIndex = UnityEngine.Random.Range(0, letters.Length);
        return letters[randomizedIndex];
    }

    public static string SignedString(this int value)
    {
        // Zero gets an explicit "+0", and negatives already carry their minus from ToString. For
        // example, 5 gives "+5" and -3 gives "-3".
        return value == 0 ? "+0" :
            value > 0 ? "+" + value.ToString() :
            value.ToString();
    }

    /// <summary>
    /// Yields every ordering lazily by recursion. Each element in turn becomes the head, followed
    /// by each permutation of the rest. Elements are excluded by position, not by value, so
    /// duplicates yield repeated orderings. n elements give n! results, an empty input gives one
    /// empty ordering, and null gives none.
    /// </summary>
    public static IEnumerable<IEnumerable<T>> Permute<T>(this IEnumerable<T> sequence)
    {
        if (sequence == null) 
            yield break;

        var list = sequence.ToList();

        if (!list.Any()) 
            yield return Enumerable.Empty<T>();
        else
        {
            var startingElementIndex = 0;

            foreach (var startingElement in list)
            {
                var index = 0;
                // The counter is fresh for each head and rises on every element read, so the
                // filter drops exactly the head's position. The recursive call reads this filter
                // once, through its ToList at the start of the inner loop, before
                // startingElementIndex moves on.
                var remainingItems = list.Where(e => index++ != startingElementIndex);

                foreach (var permutationOfRemainder in remainingItems.Permute())
                    yield return startingElement.Concat(permutationOfRemainder);

                startingElementIndex++;
            }
        }
    }

    /// <summary>
    /// Yields the single element and then the sequence. A null sequence yields just the element.
    /// </summary>
    private static IEnumerable<T> Concat<T>(this T firstElement, IEnumerable<T> secondSequence)
    {
        yield return firstElement;
        if (secondSequence == null) 
            yield break;

        foreach (var item in secondSequence)
            yield return item;
    }

    public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
    {
        // Runs the action eagerly on each item in order, so it forces a lazy sequence such as
        // Permute's output.
        foreach (T item in enumeration)
        {
            action(item);
        }
    }
}
