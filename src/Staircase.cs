/*
 * Model with no state; Reset does nothing, and missions map it to StaircaseMediator.
 */
using Fragment;

public class Staircase : IModel {
    // ----- PUBLIC METHODS -----
    public Staircase() {
    }

    public void Reset() {
    }
}
