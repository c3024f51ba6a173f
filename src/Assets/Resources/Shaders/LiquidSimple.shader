Shader "LiquidSimple" {}
