/*
 * Direction of a projected outcome: reduce or increase.
 */
using System.Xml.Serialization;

public enum ProjectedOutcome {
    reduce, increase
}
