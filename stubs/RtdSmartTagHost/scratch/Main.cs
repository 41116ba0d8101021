namespace RtdSmartTagHost { static class ScratchMain { static void Main2() {} } }
