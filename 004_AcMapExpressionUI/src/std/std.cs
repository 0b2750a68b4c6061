/*
 * Declares twenty-five native value types, CppValueA to CppValueY, each with a single static
 * AssignFrom that takes target and source pointers. No type declares fields here. Most AssignFrom
 * bodies are empty, so the target is left as it was. Only CppValueG and CppValueJ do work, by
 * passing both pointers to Module1.chn and Module1.cce respectively.
 */
using Microsoft.VisualC;
using System.Runtime.CompilerServices;

namespace std
{
    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppValueA
    {
        /// <summary>
        /// Empty body: nothing is read from source and target is left unchanged.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueA* target, CppValueA* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueB
    {
        /// <summary>
        /// Like CppValueA, this assignment does nothing, so callers see no change in target.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueB* target, CppValueB* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueC
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueC* target, CppValueC* source)
        {
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct CppValueD
    {
        /// <summary>
        /// Empty body as well. Null pointers are never dereferenced here, so passing them has no
        /// effect.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueD* target, CppValueD* source)
        {
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct CppValueE
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueE* target, CppValueE* source)
        {
        }
    }

    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct CppValueF
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueF* target, CppValueF* source)
        {
        }
    }

    [DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct CppValueG
    {
        /// <summary>
        /// One of only two assignments with a body. Both pointers go unchanged to Module1.chn,
        /// which determines what is copied.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueG* target, CppValueG* source)
        {
            Module1.chn(target, source);
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueH
    {
        /// <summary>
        /// Empty again: target keeps its earlier contents after the call.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueH* target, CppValueH* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueI
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueI* target, CppValueI* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct CppValueJ
    {
        /// <summary>
        /// The second assignment with a body. Target and source go to Module1.cce in that order.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueJ* target, CppValueJ* source)
        {
            Module1.cce(target, source);
        }
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppValueK
    {
        /// <summary>
        /// From here to the end of the namespace, every AssignFrom is empty.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueK* target, CppValueK* source)
        {
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct CppValueL
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueL* target, CppValueL* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueM
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueM* target, CppValueM* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueN
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueN* target, CppValueN* source)
        {
        }
    }

    [DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct CppValueO
    {
        /// <summary>
        /// No action is taken, and both pointers go unused.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueO* target, CppValueO* source)
        {
        }
    }

    [NativeCppClass]
    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    internal struct CppValueP
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueP* target, CppValueP* source)
        {
        }
    }

    [DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct CppValueQ
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueQ* target, CppValueQ* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct CppValueR
    {
        /// <summary>
        /// Empty assignment: neither pointer is dereferenced, so the call cannot fail on bad
        /// addresses.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueR* target, CppValueR* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [NativeCppClass]
    [DebugInfoInPDB]
    internal struct CppValueS
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueS* target, CppValueS* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueT
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueT* target, CppValueT* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueU
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueU* target, CppValueU* source)
        {
        }
    }

    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    [NativeCppClass]
    internal struct CppValueV
    {
        /// <summary>
        /// Another no-op assignment that leaves target untouched.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueV* target, CppValueV* source)
        {
        }
    }

    [MiscellaneousBits(64)]
    [DebugInfoInPDB]
    [NativeCppClass]
    internal struct CppValueW
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueW* target, CppValueW* source)
        {
        }
    }

    [DebugInfoInPDB]
    [NativeCppClass]
    [MiscellaneousBits(64)]
    internal struct CppValueX
    {
        [SpecialName]
        public unsafe static void AssignFrom(CppValueX* target, CppValueX* source)
        {
        }
    }

    [NativeCppClass]
    [DebugInfoInPDB]
    [MiscellaneousBits(64)]
    internal struct CppValueY
    {
        /// <summary>
        /// The last of the twenty-five types. Its assignment, like most of the others, has an empty
        /// body.
        /// </summary>
        [SpecialName]
        public unsafe static void AssignFrom(CppValueY* target, CppValueY* source)
        {
        }
    }
}
